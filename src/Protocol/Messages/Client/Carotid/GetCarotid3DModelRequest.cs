/*
 * Request for the 3D models of one examination record, which it names by a single TerminalRecordId
 * string element. Unlike the AssignTerminal requests, it derives directly from DictionaryMessage.
 * Convert builds it from a received Message only when the tag is GetCarotid3DModelRequest and
 * returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Protocol.Messages.Client.Carotid
{
    // 获取检查记录的3D建模
    internal class GetCarotid3DModelRequest : DictionaryMessage
    {
        public string TerminalRecordId { get; }

        public GetCarotid3DModelRequest(string terminalRecordId)
            : base(CarotidTags.GetCarotid3DModelRequest)
        {
            this.TerminalRecordId = terminalRecordId;
            base.AddMessage(CarotidTags.TerminalRecordId, new StringElement(terminalRecordId));
        }

        private GetCarotid3DModelRequest(Message message)
            : base(message)
        {
            this.TerminalRecordId = base.GetElement<StringElement>(CarotidTags.TerminalRecordId).Value;
        }
               
        public static GetCarotid3DModelRequest Convert(Message message)
        {
            if (message.Tag == CarotidTags.GetCarotid3DModelRequest)
            {
                return new GetCarotid3DModelRequest(message);
            }
            return null;
        }

    }
}
