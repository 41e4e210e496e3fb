/*
 * Read-only view of one diagnosis package: the id, name, description and owning organization as
 * strings, plus its exam items parsed from a nested list. Convert returns null unless the tag is
 * DiagnosisPackage. The package lists of LoadDiagnosisPackagesSuccess and WorkOrderMessage both
 * run their entries through it.
 */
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

        private DiagnosisPackageMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageId).Value;
            Name = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageName).Value;
            Description = GetElement<StringElement>(WorkOrderTags.DiagnosisPackageDescription).Value;
            OrganizationId = GetElement<StringElement>(WorkOrderTags.OrganizationId).Value;
            // Items are converted one by one. An entry with another tag stays in the list as null,
            // so the count always equals the number of list entries.
            DiagnosisItems = GetElement<ListElement>(WorkOrderTags.DiagnosisItems).Value.Select(DiagnosisItemMessage.Convert).ToList();
        }

        public static DiagnosisPackageMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.DiagnosisPackage ? new DiagnosisPackageMessage(message) : null;
        }
    }
}
