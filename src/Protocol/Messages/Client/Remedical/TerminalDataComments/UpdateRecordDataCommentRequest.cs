using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Changes the score and text of a comment.
    /// </summary>
    internal class UpdateRecordDataCommentRequest : ClientRequestMessage
    {
        public UpdateRecordDataCommentRequest(string commentId, double score, string comment)
            : base(RemedicalTags.UpdateTerminalDataComment)
        {
            AddMessage(RemedicalTags.TerminalDataCommentId, new StringElement(commentId));
            AddMessage(RemedicalTags.Score, new DoubleElement(score));
            AddMessage(RemedicalTags.TerminalDataCommentDesc, new StringElement(comment));
        }
    }
}
