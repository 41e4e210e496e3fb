/*
 * Confirms a stored file by returning its token under the StoreFileSuccess tag. The public
 * constructor writes the single FileToken element, and the private constructor, reached through
 * Convert after the tag check, reads it back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Storage
{
    internal class StoreFileSuccess : DictionaryMessage
    {
        public string FileToken { get; }

        public StoreFileSuccess(string fileToken)
            : base(StorageTags.StoreFileSuccess)
        {
            FileToken = fileToken;

            AddMessage(StorageTags.FileToken, new StringElement(fileToken));
        }

        private StoreFileSuccess(Message message)
            : base(message)
        {
            FileToken = GetElement<StringElement>(StorageTags.FileToken).Value;
        }

        public static StoreFileSuccess Convert(Message message)
        {
            if (message.Tag != StorageTags.StoreFileSuccess)
            {
                return null;
            }

            return new StoreFileSuccess(message);
        }
    }
}
