/*
 * Describes one patch, tagged Patch. It carries an id, name, version bounds, description, creation
 * time, size and file token. The value constructor stores the eight properties and writes eight
 * elements. The private Message constructor reads the same keys back, and Convert reaches it only
 * for the Patch tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class PatchMessage : DictionaryMessage
    {
        public string Id { get; }
        public string PatchName { get; }
        public string MinVersion { get; }
        public string MaxVersion { get; }
        public string Description { get; }
        public DateTime CreateTime { get; }
        public int Size { get; }        
        public string FileToken { get; }
        /// <summary>
        /// Unlike NewPatchRequest, this carries an id and a creation time but no creator id, and
        /// FileToken comes last in the argument list.
        /// </summary>
        public PatchMessage(string id,string patchName,string minVersion , string maxVersion,string description,DateTime createTime, int size , string fileToken): base(AfterSalesTags.Patch)
        {
            Id = id;
            PatchName = patchName;
            MinVersion = minVersion;
            MaxVersion = maxVersion;
            Description = description;
            CreateTime = createTime;
            Size = size;
            FileToken = fileToken;
            // The Id property is written under the PatchId key; the reading constructor must use
            // that same key.
            AddMessage(AfterSalesTags.PatchId, new StringElement(id));
            AddMessage(AfterSalesTags.PatchName, new StringElement(patchName));
            AddMessage(AfterSalesTags.MinVersion, new StringElement(minVersion));
            AddMessage(AfterSalesTags.MaxVersion, new StringElement(maxVersion));
            AddMessage(AfterSalesTags.Description, new StringElement(description));
            // CreateTime is the only DateTime field and goes out as a DateTimeElement.
            AddMessage(AfterSalesTags.CreateTime, new DateTimeElement(createTime));
            // Size goes out as a 32-bit IntegerElement, the same encoding NewPatchRequest uses.
            AddMessage(AfterSalesTags.Size, new IntegerElement(size));
            AddMessage(AfterSalesTags.FileToken, new StringElement(fileToken));
        }

        /// <summary>
        /// Reads the same keys the value constructor writes; changing a key on one side only breaks
        /// the round trip.
        /// </summary>
        private PatchMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AfterSalesTags.PatchId).Value;
            PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
            MinVersion = GetElement<StringElement>(AfterSalesTags.MinVersion).Value;
            MaxVersion = GetElement<StringElement>(AfterSalesTags.MaxVersion).Value;
            Description = GetElement<StringElement>(AfterSalesTags.Description).Value;
            CreateTime = GetElement<DateTimeElement>(AfterSalesTags.CreateTime).Value;
            Size = GetElement<IntegerElement>(AfterSalesTags.Size).Value;
            FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
        }

        public static PatchMessage Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.Patch)
            {
                return new PatchMessage(message);
            }
            return null;
        }

    }
}
