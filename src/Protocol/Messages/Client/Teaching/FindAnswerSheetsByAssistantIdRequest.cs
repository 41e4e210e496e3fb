/*
 * Client request to look up answer sheets for one assistant within a class and course, carrying
 * all three ids as string elements under their tags. The first constructor writes them for
 * sending. The Message constructor reads them back, and Convert guards it with a tag check that
 * returns null for any other message.
 */
using Alsaren.IUS.Common.Transfer;

#pragma warning disable 1591

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindAnswerSheetsByAssistantIdRequest : ClientRequestMessage
    {
        public string ClassId { get; }

        public string CourseId { get; }
        
        public string AssistantId { get; }

        public FindAnswerSheetsByAssistantIdRequest(string classId, string courseId, string assistantId) : base(TeachingTags.FindAnswerSheetsByAssistantIdRequest)
        {
            ClassId = classId;
            CourseId = courseId;
            AssistantId = assistantId;
            AddMessage(TeachingTags.ClassId, new StringElement(ClassId));
            AddMessage(TeachingTags.CourseId, new StringElement(CourseId));
            AddMessage(TeachingTags.AssistantId, new StringElement(AssistantId));
        }

        /// <summary>
        /// Public and without its own tag check, so code holding an unknown message should go
        /// through Convert instead.
        /// </summary>
        public FindAnswerSheetsByAssistantIdRequest(Message message) : base(message)
        {
            ClassId = GetElement<StringElement>(TeachingTags.ClassId).Value;
            CourseId = GetElement<StringElement>(TeachingTags.CourseId).Value;
            AssistantId = GetElement<StringElement>(TeachingTags.AssistantId).Value;
        }

        public static FindAnswerSheetsByAssistantIdRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindAnswerSheetsByAssistantIdRequest)
                return null;

            return new FindAnswerSheetsByAssistantIdRequest(message);
        }
    }
}
