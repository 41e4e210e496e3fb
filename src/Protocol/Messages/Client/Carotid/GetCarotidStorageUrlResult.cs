/*
 * Reply to the storage address request, carrying the server URL as one string under
 * CarotidTags.StorageServerUrl. The public constructor writes it and the private one reads it back
 * by the same key. Convert accepts only the GetCarotidStorageUrlResult tag, which differs from the
 * request's GetCarotidStorageUrl tag, and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Protocol.Messages.Client.Carotid
{
    // 获取动脉硬化存储服务器地址
    internal class GetCarotidStorageUrlResult : DictionaryMessage
    {
        public string StorageServerUrl { get;}

        public GetCarotidStorageUrlResult(string storageServerUrl) : base(CarotidTags.GetCarotidStorageUrlResult)
        {
            this.StorageServerUrl = storageServerUrl;
            this.AddMessage(CarotidTags.StorageServerUrl, new StringElement(storageServerUrl));
        }

        private GetCarotidStorageUrlResult(Message message)
            : base(message)
        {
            this.StorageServerUrl = this.GetElement<StringElement>(CarotidTags.StorageServerUrl).Value;
        }
               
        public static GetCarotidStorageUrlResult Convert(Message message)
        {
            if (message.Tag != CarotidTags.GetCarotidStorageUrlResult)
            {
                return null;
            }
            return new GetCarotidStorageUrlResult(message);
        }

    }
}
