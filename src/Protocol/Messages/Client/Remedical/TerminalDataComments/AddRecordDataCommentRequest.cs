/*
 * Encodes a scored comment for one terminal data item under remedical tags: account id, terminal
 * data id, score as a double, and the comment text. Convert restores the data id, score and
 * comment. The account id is written but never read back, so it has no property here.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// Adds the account's scored comment to an exam image.
    /// </summary>
    internal class AddRecordDataCommentRequest : ClientRequestMessage
    {
        public string TerminalDataId { get; }

        public double Score { get; }

        public string Comment { get; }

        public AddRecordDataCommentRequest(string accountId, string terminalDataId, double score, string comment)
            : base(RemedicalTags.AddTerminalDataComment)
        {
            TerminalDataId = terminalDataId;
            Score = score;
            Comment = comment;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(accountId));
            AddMessage(RemedicalTags.TerminalDataId, new StringElement(terminalDataId));
            // Score goes in as a DoubleElement, so it must be read back with DoubleElement, as the
            // private constructor does.
            AddMessage(RemedicalTags.Score, new DoubleElement(score));
            AddMessage(RemedicalTags.TerminalDataCommentDesc, new StringElement(comment));
        }

        private AddRecordDataCommentRequest(Message message)
            : base(message)
        {
            TerminalDataId = GetElement<StringElement>(RemedicalTags.TerminalDataId).Value;
            Score = GetElement<DoubleElement>(RemedicalTags.Score).Value;
            Comment = GetElement<StringElement>(RemedicalTags.TerminalDataCommentDesc).Value;
        }

        public static AddRecordDataCommentRequest Convert(Message message)
        {
            // Null for any other tag.
            return message.Tag == RemedicalTags.AddTerminalDataComment ? new AddRecordDataCommentRequest(message) : null;
        }
    }
}
