/*
 * Carries patch metadata as five string elements under the UpdatePatchInfoRequest tag: id, name, a
 * minimum and a maximum version, and a description. The public constructor sets every property
 * first and then writes the elements from them. Convert checks the tag before the private
 * constructor reads the same five tags back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class UpdatePatchInfoRequest : ClientRequestMessage
    {
        public string Id { get; }

        public string PatchName { get; }

        /// <summary>
        /// Both versions are carried as opaque strings; this class neither parses them nor relates
        /// one to the other.
        /// </summary>
        public string MinVersion { get; }

        public string MaxVersion { get; }

        public string Description { get; }

        public UpdatePatchInfoRequest(string id, string patchName, string minVersion, string maxVersion,
            string description) : base(AfterSalesTags.UpdatePatchInfoRequest)
        {
            Id = id;
            PatchName = patchName;
            MinVersion = minVersion;
            MaxVersion = maxVersion;
            Description = description;

            // The patch id is written under PatchId, and the private constructor reads it from
            // that same tag.
            AddMessage(AfterSalesTags.PatchId, new StringElement(Id));
            AddMessage(AfterSalesTags.PatchName, new StringElement(PatchName));
            AddMessage(AfterSalesTags.MinVersion, new StringElement(MinVersion));
            AddMessage(AfterSalesTags.MaxVersion, new StringElement(MaxVersion));
            AddMessage(AfterSalesTags.Description, new StringElement(Description));
        }

        private UpdatePatchInfoRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AfterSalesTags.PatchId).Value;
            PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
            MinVersion = GetElement<StringElement>(AfterSalesTags.MinVersion).Value;
            MaxVersion = GetElement<StringElement>(AfterSalesTags.MaxVersion).Value;
            Description = GetElement<StringElement>(AfterSalesTags.Description).Value;
        }

        public static UpdatePatchInfoRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.UpdatePatchInfoRequest
                ? new UpdatePatchInfoRequest(message)
                : null;
        }
    }
}
