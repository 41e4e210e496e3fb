using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// Makes a course member the teacher's assistant, or takes that back.
    /// </summary>
    class AppointOrCancelAssistantRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public string AssistantId { get; }

        public bool IsAppoint { get; }

        public AppointOrCancelAssistantRequest(string courseId, string assistantId, bool isAppoint) : base(TrainingTags.AppointOrCancelAssistantRequest)
        {
            CourseId = courseId;
            AssistantId = assistantId;
            IsAppoint = isAppoint;
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.AssistantId, new StringElement(assistantId));
            AddMessage(TrainingTags.IsAppoint, new BoolElement(isAppoint));
        }

        AppointOrCancelAssistantRequest(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            AssistantId = GetElement<StringElement>(TrainingTags.AssistantId).Value;
            IsAppoint = GetElement<BoolElement>(TrainingTags.IsAppoint).Value;
        }

        public static AppointOrCancelAssistantRequest Convert(Message message)
        {
            return message.Tag == TrainingTags.AppointOrCancelAssistantRequest ? new AppointOrCancelAssistantRequest(message) : null;
        }
    }
}
