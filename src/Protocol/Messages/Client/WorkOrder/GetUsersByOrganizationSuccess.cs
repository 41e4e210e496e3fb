/*
 * Reply listing an organization's doctors. The DiagnosisDoctors list is read once into a list of
 * DiagnosisDoctorMessage, keeping the entry count and order, with null in place of any entry not
 * tagged DiagnosisDoctor.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// The doctors of an organization.
    /// </summary>
    internal class GetUsersByOrganizationSuccess : DictionaryMessage
    {
        public IReadOnlyList<DiagnosisDoctorMessage> DiagnosisDoctors { get; }

        private GetUsersByOrganizationSuccess(Message message)
            : base(message)
        {
            DiagnosisDoctors = GetElement<ListElement>(WorkOrderTags.DiagnosisDoctors).Value.Select(DiagnosisDoctorMessage.Convert).ToList();
        }

        public static GetUsersByOrganizationSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.GetUsersByOrganizationSuccess ? new GetUsersByOrganizationSuccess(message) : null;
        }
    }
}
