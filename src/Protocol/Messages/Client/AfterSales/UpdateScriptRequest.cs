/*
 * Describes a script by id, name, version and description plus a file token, sending all five as
 * string elements under the UpdateScriptRequest tag. Each property is assigned and its element
 * added in turn. Convert matches the tag, and the private constructor reads the five tags back
 * into the properties.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class UpdateScriptRequest : ClientRequestMessage
    {
        public string ScriptId { get; }

        public string ScriptName { get; }

        public string ScriptVersion { get; }

        public string Description { get; }

        public string FileToken { get; }

        public UpdateScriptRequest(string id, string name, string version, string description, string fileToken)
            : base(AfterSalesTags.UpdateScriptRequest)
        {
            ScriptId = id;
            AddMessage(AfterSalesTags.ScriptId, new StringElement(ScriptId));
            ScriptName = name;
            AddMessage(AfterSalesTags.ScriptName, new StringElement(ScriptName));
            ScriptVersion = version;
            AddMessage(AfterSalesTags.ScriptVersion, new StringElement(ScriptVersion));
            Description = description;
            // The description uses the ScriptDescription tag, not the Description tag that
            // UpdatePatchInfoRequest uses, so each type reads its description only from its own
            // tag.
            AddMessage(AfterSalesTags.ScriptDescription, new StringElement(Description));
            FileToken = fileToken;
            // Unlike the lines above, this element is built from the argument rather than the
            // property; both hold the same string.
            AddMessage(AfterSalesTags.FileToken, new StringElement(fileToken));
        }

        private UpdateScriptRequest(Message message) : base(message)
        {
            ScriptId = GetElement<StringElement>(AfterSalesTags.ScriptId).Value;
            ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
            ScriptVersion = GetElement<StringElement>(AfterSalesTags.ScriptVersion).Value;
            Description = GetElement<StringElement>(AfterSalesTags.ScriptDescription).Value;
            FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
        }

        public static UpdateScriptRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.UpdateScriptRequest ? new UpdateScriptRequest(message) : null;
        }
    }
}
