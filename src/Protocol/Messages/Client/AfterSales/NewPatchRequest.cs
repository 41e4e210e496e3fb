/*
 * Client request to register a new patch, tagged NewPatch. It carries the creator id, name,
 * minimum and maximum version, description, file token and size. The value constructor stores all
 * seven properties first and only then writes the seven elements. The private Message constructor
 * reads the same seven keys back, and Convert reaches it only for the NewPatch tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class NewPatchRequest : ClientRequestMessage
    {
        public string CreateUserId { get; }
        public string PatchName { get; }
        public string MinVersion { get; }
        public string MaxVersion { get; }
        public string Description { get; }
        public string FileToken { get; }
        public int Size { get; }
        /// <summary>
        /// Argument order matters for callers: the two version strings and the file token are all
        /// plain strings, so swapping them compiles silently.
        /// </summary>
        public NewPatchRequest(string createUserId, string patchName , string minVersion,string maxVersion,string description,string fileToken,int size) : base(AfterSalesTags.NewPatch)
        {
            CreateUserId = createUserId;
            PatchName = patchName;
            MinVersion = minVersion;
            MaxVersion = maxVersion;
            Description = description;
            FileToken = fileToken;
            Size = size;
            // CreateUserId travels under the shared UserId key, not a key of its own, so the
            // reading constructor must use UserId as well.
            AddMessage(AfterSalesTags.UserId, new StringElement(createUserId));
            AddMessage(AfterSalesTags.PatchName, new StringElement(patchName));
            AddMessage(AfterSalesTags.MinVersion, new StringElement(minVersion));
            AddMessage(AfterSalesTags.MaxVersion, new StringElement(maxVersion));
            AddMessage(AfterSalesTags.Description, new StringElement(description));
            AddMessage(AfterSalesTags.FileToken, new StringElement(fileToken));
            // Size is sent as a 32-bit IntegerElement, so any sender must keep the value within
            // int range.
            AddMessage(AfterSalesTags.Size, new IntegerElement(size));
        }

        private NewPatchRequest(Message message) : base(message)
        {
            // Each key read here must match a key written above; a different tag on either side
            // breaks the round trip.
            CreateUserId = GetElement<StringElement>(AfterSalesTags.UserId).Value;
            PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
            MinVersion = GetElement<StringElement>(AfterSalesTags.MinVersion).Value;
            MaxVersion = GetElement<StringElement>(AfterSalesTags.MaxVersion).Value;
            Description = GetElement<StringElement>(AfterSalesTags.Description).Value;
            FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
            Size = GetElement<IntegerElement>(AfterSalesTags.Size).Value;
        }

        public static NewPatchRequest Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.NewPatch)
            {
                return new NewPatchRequest(message);
            }
            return null;
        }
    }
}
