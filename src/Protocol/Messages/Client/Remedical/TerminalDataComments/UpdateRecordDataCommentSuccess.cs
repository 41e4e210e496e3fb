/*
 * Reply that carries the time the server modified a comment. It is either built with that time
 * written under ModifyTime, or parsed from a received message tagged
 * UpdateTerminalDataCommentSuccess. Convert returns null for any other tag, so callers can try it
 * against incoming messages.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// The time the server changed the comment.
    /// </summary>
    internal class UpdateRecordDataCommentSuccess : DictionaryMessage
    {
        public DateTime ModifyTime { get; }

        public UpdateRecordDataCommentSuccess(DateTime modifyTime)
            : base(RemedicalTags.UpdateTerminalDataCommentSuccess)
        {
            ModifyTime = modifyTime;
            AddMessage(RemedicalTags.ModifyTime, new DateTimeElement(modifyTime));
        }

        private UpdateRecordDataCommentSuccess(Message message)
            : base(message)
        {
            ModifyTime = GetElement<DateTimeElement>(RemedicalTags.ModifyTime).Value;
        }

        public static UpdateRecordDataCommentSuccess Convert(Message message)
        {
            return message.Tag == RemedicalTags.UpdateTerminalDataCommentSuccess ? new UpdateRecordDataCommentSuccess(message) : null;
        }
    }
}
