/*
 * Asks to set the apply state of one course. The course id travels as a string element, and the
 * state enum travels as its integer value in an integer element.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminChangeApplyStateRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public ApplyState ApplyState { get; }

        public AdminChangeApplyStateRequest(string courseId,ApplyState applyState) : base(AdminTags.AdminChangeApplyStateRequest)
        {
            CourseId = courseId;
            ApplyState = applyState;
            AddMessage(AdminTags.CourseId, new StringElement(courseId));
            // The enum goes on the wire as its underlying integer, for example a member whose
            // value is 2 is sent as IntegerElement 2.
            AddMessage(AdminTags.ApplyState, new IntegerElement((int)ApplyState));
        }

        public AdminChangeApplyStateRequest(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(AdminTags.CourseId).Value;
            // The cast back accepts any integer, so a number that matches no ApplyState member
            // still yields an enum value without an error.
            ApplyState = (ApplyState)GetElement<IntegerElement>(AdminTags.ApplyState).Value;
        }

        public new static AdminChangeApplyStateRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminChangeApplyStateRequest ? new AdminChangeApplyStateRequest(message) : null;
        }
    }
}
