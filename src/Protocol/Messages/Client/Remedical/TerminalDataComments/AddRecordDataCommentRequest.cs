using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Adds the account's scored comment to an exam image.
    /// </summary>
    internal class AddRecordDataCommentRequest : ClientRequestMessage
    {
        public AddRecordDataCommentRequest(string accountId, string terminalDataId, double score, string comment)
            : base(RemedicalTags.AddTerminalDataComment)
        {
            AddMessage(RemedicalTags.RdAccountId, new StringElement(accountId));
            AddMessage(RemedicalTags.TerminalDataId, new StringElement(terminalDataId));
            AddMessage(RemedicalTags.Score, new DoubleElement(score));
            AddMessage(RemedicalTags.TerminalDataCommentDesc, new StringElement(comment));
        }
    }
}
