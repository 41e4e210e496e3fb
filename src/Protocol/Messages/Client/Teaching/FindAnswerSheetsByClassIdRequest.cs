/*
 * Client request for the answer sheets of one class, sent with the class id under its tag and
 * rebuilt from a received Message, with Convert returning null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindAnswerSheetsByClassIdRequest : ClientRequestMessage
    {
        public string ClassId { get; }

        public FindAnswerSheetsByClassIdRequest(string classId) : base(TeachingTags.FindAnswerSheetsByClassIdRequest)
        {
            ClassId = classId;
            AddMessage(TeachingTags.ClassId, new StringElement(ClassId));
        }

        /// <summary>
        /// This constructor performs no tag check; Convert does that before calling it.
        /// </summary>
        public FindAnswerSheetsByClassIdRequest(Message message) : base(message)
        {
            ClassId = GetElement<StringElement>(TeachingTags.ClassId).Value;
        }

        public static FindAnswerSheetsByClassIdRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindAnswerSheetsByClassIdRequest)
                return null;

            return new FindAnswerSheetsByClassIdRequest(message);
        }
    }
}
