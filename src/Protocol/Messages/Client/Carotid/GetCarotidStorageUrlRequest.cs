/*
 * Request for the carotid storage server address. It carries no elements, so its tag,
 * CarotidTags.GetCarotidStorageUrl, is its whole content. Convert returns null for any other tag
 * and otherwise wraps the message without reading anything.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Protocol.Messages.Client.Carotid
{
    // 获取动脉硬化存储服务器地址
    internal class GetCarotidStorageUrlRequest : DictionaryMessage
    {
        public GetCarotidStorageUrlRequest() : base(CarotidTags.GetCarotidStorageUrl)
        {
        }

        private GetCarotidStorageUrlRequest(Message message)
            : base(message)
        {
        }
               
        public static GetCarotidStorageUrlRequest Convert(Message message)
        {
            if (message.Tag != CarotidTags.GetCarotidStorageUrl)
            {
                return null;
            }
            return new GetCarotidStorageUrlRequest(message);
        }

    }
}
