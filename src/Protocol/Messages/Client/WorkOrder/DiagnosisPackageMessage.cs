using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// A diagnosis package of an organization and its exam items.
    /// </summary>
    internal class DiagnosisPackageMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string Description { get; }

        public string OrganizationId { get; }

        public IReadOnlyList<DiagnosisItemMessage> DiagnosisItems { get; }

        public DiagnosisPackageMessage(string id, string name, string description, string organizationId, IEnumerable<DiagnosisItemMessage> diagnosisItems)
            : base(WorkOrderTags.DiagnosisPackage)
        {
            Id = id;
            Name = name;
            Description = description;
            OrganizationId = organizationId;
            AddMessage(WorkOrderTags.DiagnosisPackageId, new StringElement(id));
            AddMessage(WorkOrderTags.DiagnosisPackageName, new StringElement(name));
            AddMessage(WorkOrderTags.DiagnosisPackageDescription, new StringElement(description));
            AddMessage(WorkOrderTags.OrganizationId, new StringElement(organizationId));
            var diagnosisItemsElement = new ListElement();
            foreach (var item in diagnosisItems)
            {
                diagnosisItemsElement.AddMessage(item);
            }
            AddMessage(WorkOrderTags.DiagnosisItems, diagnosisItemsElement);
            DiagnosisItems = diagnosisItems.ToList();
        }

        private DiagnosisPackageMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageId).Value;
            Name = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageName).Value;
            Description = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageDescription).Value;
            OrganizationId = GetElement<StringElement>(WorkOrderTags.OrganizationId).Value;
            DiagnosisItems = GetElement<ListElement>(WorkOrderTags.DiagnosisItems).Value.Select(DiagnosisItemMessage.Convert).ToList();
        }

        public static DiagnosisPackageMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.DiagnosisPackage ? new DiagnosisPackageMessage(message) : null;
        }
    }
}
