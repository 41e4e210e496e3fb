/*
 * Builds the client request that asks for one terminal-data comment to be deleted, and reads that
 * request back. The public constructor writes the comment id under TerminalDataCommentId. The
 * private constructor reads it from a received message. Convert parses the message when the tag
 * matches and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Deletes a comment.
    /// </summary>
    internal class DeleteRecordDataCommentRequest : ClientRequestMessage
    {
        public string CommentId { get; }

        public DeleteRecordDataCommentRequest(string commentId)
            : base(RemedicalTags.DeleteTerminalDataComment)
        {
            CommentId = commentId;
            AddMessage(RemedicalTags.TerminalDataCommentId, new StringElement(commentId));
        }

        private DeleteRecordDataCommentRequest(Message message)
            : base(message)
        {
            CommentId = GetElement<StringElement>(RemedicalTags.TerminalDataCommentId).Value;
        }

        public static DeleteRecordDataCommentRequest Convert(Message message)
        {
            return message.Tag == RemedicalTags.DeleteTerminalDataComment ? new DeleteRecordDataCommentRequest(message) : null;
        }
    }
}
