/*
 * Reply to the diagnosis packages request. Convert accepts only GetDiagnosisPackagesSuccess, and
 * the private constructor converts each entry of the DiagnosisPackages list. An entry with a
 * different tag appears as a null package in the same position.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.WorkOrder
{
    /// <summary>
    /// An organization's diagnosis packages.
    /// </summary>
    internal class LoadDiagnosisPackagesSuccess : DictionaryMessage
    {
        public IReadOnlyList<DiagnosisPackageMessage> DiagnosisPackages { get; }

        private LoadDiagnosisPackagesSuccess(Message message)
            : base(message)
        {
            DiagnosisPackages = GetElement<ListElement>(WorkOrderTags.DiagnosisPackages).Value.Select(DiagnosisPackageMessage.Convert).ToList();
        }

        public static LoadDiagnosisPackagesSuccess Convert(Message message)
        {
            return message.Tag == WorkOrderTags.GetDiagnosisPackagesSuccess ? new LoadDiagnosisPackagesSuccess(message) : null;
        }
    }
}
