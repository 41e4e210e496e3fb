/*
 * Server reply to a course application, holding the new course id and the id of its conversation
 * as two string elements under CourseId and ConversationId. The public constructor writes both
 * values. Convert parses a received ApplyCourseSuccess message and returns null when the tag
 * differs.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// The course the server created and its group conversation.
    /// </summary>
    class ApplyCourseSuccess : DictionaryMessage
    {
        public string CourseId { get; }

        public string ConversationId { get; }

        public ApplyCourseSuccess(string courseId, string conversationId) : base(TrainingTags.ApplyCourseSuccess)
        {
            CourseId = courseId;
            ConversationId = conversationId;
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.ConversationId, new StringElement(conversationId));
        }

        ApplyCourseSuccess(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            ConversationId = GetElement<StringElement>(TrainingTags.ConversationId).Value;
        }

        public static ApplyCourseSuccess Convert(Message message)
        {
            return message.Tag == TrainingTags.ApplyCourseSuccess ? new ApplyCourseSuccess(message) : null;
        }
    }
}
