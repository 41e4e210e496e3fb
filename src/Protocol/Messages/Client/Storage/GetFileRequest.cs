/*
 * Asks for a whole stored file by its token under the GetFile tag. Convert returns null for other
 * tags; otherwise the private constructor reads the token back from the single FileToken element.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class GetFileRequest : DictionaryMessage
    {
        public string FileToken { get; }

        public GetFileRequest(string fileToken)
            : base(StorageTags.GetFile)
        {
            FileToken = fileToken;

            AddMessage(StorageTags.FileToken, new StringElement(fileToken));
        }

        private GetFileRequest(Message message)
            : base(message)
        {
            FileToken = GetElement<StringElement>(StorageTags.FileToken).Value;
        }

        public static GetFileRequest Convert(Message message)
        {
            if (message.Tag != StorageTags.GetFile)
            {
                return null;
            }

            return new GetFileRequest(message);
        }
    }
}
