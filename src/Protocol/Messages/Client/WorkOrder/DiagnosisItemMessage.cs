/*
 * Read-only view of one exam item, taking its id, name and description from the message.
 * DiagnosisPackageMessage converts each entry of its item list through Convert, so an entry not
 * tagged DiagnosisItem ends up as a null item there.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// One exam item of a diagnosis package.
    /// </summary>
    internal class DiagnosisItemMessage : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string Description { get; }

        private DiagnosisItemMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(WorkOrderTags.DiagnosisItemId).Value;
            Name = GetElement<StringElement>(WorkOrderTags.DiagnosisItemName).Value;
            Description = GetElement<StringElement>(WorkOrderTags.DiagnosisItemDescription).Value;
        }

        public static DiagnosisItemMessage Convert(Message message)
        {
            return message.Tag == WorkOrderTags.DiagnosisItem ? new DiagnosisItemMessage(message) : null;
        }
    }
}
