/*
 * Wraps the comment returned for an add-comment request as a nested ImageCommentMessage. The
 * public constructor adds it whole, and the private one finds it by tag and converts it back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments
{
    /// <summary>
    /// The comment the server made for AddRecordDataCommentRequest.
    /// </summary>
    internal class AddRecordDataCommentSuccess : DictionaryMessage
    {
        public ImageCommentMessage TerminalDataComment { get; }

        public AddRecordDataCommentSuccess(ImageCommentMessage terminalDataComment)
            : base(RemedicalTags.AddTerminalDataCommentSuccess)
        {
            TerminalDataComment = terminalDataComment;
            AddMessage(terminalDataComment);
        }

        private AddRecordDataCommentSuccess(Message message)
            : base(message)
        {
            // This lookup finds the nested message only if its own tag is TerminalDataComment, so
            // both constructors depend on ImageCommentMessage using that tag.
            TerminalDataComment = ImageCommentMessage.Convert(GetMessage(RemedicalTags.TerminalDataComment));
        }

        public static AddRecordDataCommentSuccess Convert(Message message)
        {
            return message.Tag == RemedicalTags.AddTerminalDataCommentSuccess ? new AddRecordDataCommentSuccess(message) : null;
        }
    }
}
