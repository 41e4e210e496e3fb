/*
 * Asks for several stored files at once by sending their tokens as a list element under the
 * GetFiles tag. Convert checks the tag before the private constructor rebuilds the token list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class GetFilesRequest : DictionaryMessage
    {
        public IEnumerable<string> FileTokens { get; }

        public GetFilesRequest(IEnumerable<string> fileTokens)
            : base(StorageTags.GetFiles)
        {
            FileTokens = fileTokens;

            ListElement fileTokenElement = new ListElement();
            // A null token sequence still produces an empty list element, so the FileTokens entry
            // is always present and decodes to an empty list.
            if (FileTokens != null)
            {
                foreach (string value in FileTokens)
                {
                    fileTokenElement.AddMessage(StorageTags.FileToken, new StringElement(value));
                }
            }

            AddMessage(StorageTags.FileTokens, fileTokenElement);
        }

        private GetFilesRequest(Message message)
            : base(message)
        {
            // Each list entry is cast to StringElement, so an entry of another element type throws
            // InvalidCastException; the tokens keep their list order.
            FileTokens = GetElement<ListElement>(StorageTags.FileTokens).Value.Select(x => ((StringElement)x.Element).Value).ToList();
        }

        public static GetFilesRequest Convert(Message message)
        {
            if (message.Tag != StorageTags.GetFiles)
            {
                return null;
            }

            return new GetFilesRequest(message);
        }
    }
}
