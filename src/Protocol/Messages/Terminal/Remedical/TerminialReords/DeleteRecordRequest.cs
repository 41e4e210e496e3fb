/*
 * Asks to delete terminal data by id, sending the id and an IsFinished flag as tagged elements
 * under the DeleteRecord tag. The private constructor, reached only through Convert, reads both
 * back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    public class DeleteRecordRequest : ClientRequestMessage
    {
        /// <summary>
        /// 删除的记录数Id
        /// </summary>
        public string TerminalDataId { get; }

        public bool IsFinished { get;}

        public DeleteRecordRequest(string terminalDataId, bool isFinished) : base(TerminalTags.DeleteRecord)
        {
            TerminalDataId = terminalDataId;
            AddMessage(TerminalTags.TerminalDataId, new StringElement(TerminalDataId));
            IsFinished = isFinished;
            // The flag goes as a BoolElement under IsFinished and is read back with the same
            // element type.
            AddMessage(TerminalTags.IsFinished, new BoolElement(IsFinished));
        }
        private DeleteRecordRequest(Message message) : base(message)
        {
            TerminalDataId = GetElement<StringElement>(TerminalTags.TerminalDataId).Value;
            IsFinished = GetElement<BoolElement>(TerminalTags.IsFinished).Value;
        }
        /// <summary>
        /// Yields null unless the tag is DeleteRecord.
        /// </summary>
        public static new DeleteRecordRequest Convert(Message message)
        {
            return message.Tag == TerminalTags.DeleteRecord ? new DeleteRecordRequest(message) : null;
        }
    }
}
