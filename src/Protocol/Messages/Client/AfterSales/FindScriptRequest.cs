/*
 * Client request that identifies a script by name and version, both stored as string elements
 * under their own tags. The private constructor reads them back, and Convert returns null unless
 * the tag is FindScriptRequest.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class FindScriptRequest : ClientRequestMessage
    {
        public string ScriptName { get; }
        public string ScriptVersion { get; }

        public FindScriptRequest(string scriptName, string scriptVersion)
            : base(AfterSalesTags.FindScriptRequest)
        {
            ScriptName = scriptName;
            ScriptVersion = scriptVersion;

            // Both elements are added after the properties are set. The order of the two
            // AddMessage calls does not change which key each value is read back from.
            AddMessage(AfterSalesTags.ScriptName, new StringElement(scriptName));
            AddMessage(AfterSalesTags.ScriptVersion, new StringElement(scriptVersion));
        }

        private FindScriptRequest(Message message)
            : base(message)
        {
            ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
            ScriptVersion = GetElement<StringElement>(AfterSalesTags.ScriptVersion).Value;
        }

        public new static FindScriptRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindScriptRequest ? new FindScriptRequest(message) : null;
        }
    }
}
