/*
 * Returns the bytes of several files as a list element under the GetFilesSuccess tag, one
 * BufferElement per file in the order given. Convert checks the tag before the private constructor
 * rebuilds the list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class GetFilesSuccess : DictionaryMessage
    {
        public IReadOnlyList<IBuffer> FileDatas { get; }

        public GetFilesSuccess(IEnumerable<IBuffer> fileDatas)
            : base(StorageTags.GetFilesSuccess)
        {
            // The input is copied into a new list, so later changes to the caller's collection do
            // not alter FileDatas.
            FileDatas = new List<IBuffer>(fileDatas);

            ListElement fileDataElement = new ListElement();
            if (FileDatas != null)
            {
                foreach (var fileData in FileDatas)
                {
                    fileDataElement.AddMessage(StorageTags.FileData, new BufferElement(fileData));
                }
            }

            AddMessage(StorageTags.FileDatas, fileDataElement);
        }

        private GetFilesSuccess(Message message)
            : base(message)
        {
            // Decoding casts every list entry to BufferElement, so an entry of any other element
            // type throws InvalidCastException.
            FileDatas = GetElement<ListElement>(StorageTags.FileDatas).Value.Select(x => ((BufferElement)x.Element).Value).ToList();
        }

        public static GetFilesSuccess Convert(Message message)
        {
            if (message.Tag != StorageTags.GetFilesSuccess)
            {
                return null;
            }

            return new GetFilesSuccess(message);
        }
    }
}
