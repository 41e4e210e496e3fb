/*
 * Client request for the classes of one student, carrying the student id under its tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindClassesInfoByStudentIdRequest : ClientRequestMessage
    {
        public string StudentId { get; }

        public FindClassesInfoByStudentIdRequest(string studentId)
            : base(TeachingTags.FindClassesInfoByStudentIdRequest)
        {
            StudentId = studentId;
            AddMessage(TeachingTags.StudentId, new StringElement(StudentId));
        }

        /// <summary>
        /// Private, unlike the message constructors of most other requests here, so received
        /// messages reach this type only through Convert, which returns null for any other tag.
        /// </summary>
        private FindClassesInfoByStudentIdRequest(Message message)
            : base(message)
        {
            StudentId = GetElement<StringElement>(TeachingTags.StudentId).Value;
        }

        public static FindClassesInfoByStudentIdRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindClassesInfoByStudentIdRequest)
                return null;

            return new FindClassesInfoByStudentIdRequest(message);
        }
    }
}
