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

        public GetUsersByOrganizationSuccess(IEnumerable<DiagnosisDoctorMessage> diagnosisDoctors)
            : base(WorkOrderTags.GetUsersByOrganizationSuccess)
        {
            var diagnosisDoctorsElement = new ListElement();
            foreach (var item in diagnosisDoctors)
            {
                diagnosisDoctorsElement.AddMessage(item);
            }
            AddMessage(WorkOrderTags.DiagnosisDoctors, diagnosisDoctorsElement);
            DiagnosisDoctors = diagnosisDoctors.ToList();
        }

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
