using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Deletes a comment.
    /// </summary>
    internal class DeleteRecordDataCommentRequest : ClientRequestMessage
    {
        public DeleteRecordDataCommentRequest(string commentId)
            : base(RemedicalTags.DeleteTerminalDataComment)
        {
            AddMessage(RemedicalTags.TerminalDataCommentId, new StringElement(commentId));
        }
    }
}
