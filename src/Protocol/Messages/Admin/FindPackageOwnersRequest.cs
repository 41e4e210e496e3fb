/*
 * Asks for the owners of a package, carrying its id as one string element; Convert rebuilds the
 * request from a received message.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class FindPackageOwnersRequest : ClientRequestMessage
    {
        public string PackageId { get; }
        /// <summary>
        /// The id is exposed as PackageId but written under the DiagnosisPackageId tag, and the
        /// message tag is FindDiagnosisPackageOwnersRequest; the parsing constructor reads the same
        /// tag back.
        /// </summary>
        public FindPackageOwnersRequest(string diagnosisPackageId) : base(AdminTags.FindDiagnosisPackageOwnersRequest)
        {
            PackageId = diagnosisPackageId;
            AddMessage(AdminTags.DiagnosisPackageId, new StringElement(diagnosisPackageId));
        }

        FindPackageOwnersRequest(Message message) : base(message)
        {
            PackageId = GetElement<StringElement>(AdminTags.DiagnosisPackageId).Value;
        }

        public new static FindPackageOwnersRequest Convert(Message message)
        {
            return message.Tag == AdminTags.FindDiagnosisPackageOwnersRequest ? new FindPackageOwnersRequest(message) : null;
        }
    }
}
