/*
 * Read-only view of one doctor entry, with the id, full name, first name and last name each under
 * its own tag. Convert gives null for any tag other than DiagnosisDoctor. Each item of the doctor
 * list in GetUsersByOrganizationSuccess passes through it.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// A doctor of an organization who can take work orders.
    /// </summary>
    internal class DiagnosisDoctorMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string FirstName { get; }

        public string LastName { get; }

        private DiagnosisDoctorMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.DiagnosisDoctorId).Value;
            Name = GetElement<StringElement>(WorkOrderTags.DiagnosisDoctorName).Value;
            FirstName = GetElement<StringElement>(WorkOrderTags.FirstName).Value;
            LastName = GetElement<StringElement>(WorkOrderTags.LastName).Value;
        }

        public static DiagnosisDoctorMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.DiagnosisDoctor ? new DiagnosisDoctorMessage(message) : null;
        }
    }
}
