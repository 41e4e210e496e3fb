/*
 * Carries a comment's id, new score and new text as a client request under the
 * UpdateTerminalDataComment tag. The public constructor stores each value both in a property and
 * as a tagged element. The private constructor, reached only through Convert, reads the same three
 * tags back, so both sides must use matching tags and element types.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Changes the score and text of a comment.
    /// </summary>
    internal class UpdateRecordDataCommentRequest : ClientRequestMessage
    {
        public string CommentId { get; }

        public double Score { get; }

        public string Comment { get; }

        public UpdateRecordDataCommentRequest(string commentId, double score, string comment)
            : base(RemedicalTags.UpdateTerminalDataComment)
        {
            CommentId = commentId;
            Score = score;
            Comment = comment;
            AddMessage(RemedicalTags.TerminalDataCommentId, new StringElement(commentId));
            // The score travels as a DoubleElement, and the reading constructor asks for exactly
            // that element type under Score.
            AddMessage(RemedicalTags.Score, new DoubleElement(score));
            AddMessage(RemedicalTags.TerminalDataCommentDesc, new StringElement(comment));
        }

        private UpdateRecordDataCommentRequest(Message message)
            : base(message)
        {
            CommentId = GetElement<StringElement>(RemedicalTags.TerminalDataCommentId).Value;
            Score = GetElement<DoubleElement>(RemedicalTags.Score).Value;
            Comment = GetElement<StringElement>(RemedicalTags.TerminalDataCommentDesc).Value;
        }

        public static UpdateRecordDataCommentRequest Convert(Message message)
        {
            return message.Tag == RemedicalTags.UpdateTerminalDataComment ? new UpdateRecordDataCommentRequest(message) : null;
        }
    }
}
