/*
 * Result carrying the storage URL as one string element under AssignTerminalTags.StorageURL. The
 * public constructor encodes it and the private constructor reads it back. Convert returns null
 * unless the tag is GetStorageURLResult.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
    internal class GetStorageURLResult : DictionaryMessage
    {
        public string StorageUrl { get; }
        
        public GetStorageURLResult(string storageUrl)
            : base(AssignTerminalTags.GetStorageURLResult)
        {
            StorageUrl=storageUrl;
            AddMessage(AssignTerminalTags.StorageURL, new StringElement(storageUrl));
        }

        private GetStorageURLResult(Message message)
            : base(message)
        {
            StorageUrl = GetElement<StringElement>(AssignTerminalTags.StorageURL).Value;
        }

        public static new GetStorageURLResult Convert(Message message)
        {
            return message.Tag == AssignTerminalTags.GetStorageURLResult
                ? new GetStorageURLResult(message)
                : null;
        }
    }
}
