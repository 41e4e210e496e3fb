using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// Makes a course member the teacher's assistant, or takes that back.
    /// </summary>
    class AppointOrCancelAssistantRequest : ClientRequestMessage
    {
        public AppointOrCancelAssistantRequest(string courseId, string assistantId, bool isAppoint) : base(TrainingTags.AppointOrCancelAssistantRequest)
        {
            AddMessage(TrainingTags.CourseId, new StringElement(courseId));
            AddMessage(TrainingTags.AssistantId, new StringElement(assistantId));
            AddMessage(TrainingTags.IsAppoint, new BoolElement(isAppoint));
        }
    }
}
