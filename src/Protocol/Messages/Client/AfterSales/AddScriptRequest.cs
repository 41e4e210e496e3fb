/*
 * Holds a script-info message inside a client request tagged AddScriptRequest. Convert rebuilds
 * the request only when the tag matches and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class AddScriptRequest : ClientRequestMessage 
    {
        public ScriptInfoMessage ScriptInfo { get; }

        public AddScriptRequest(ScriptInfoMessage scriptInfo)
            : base(AfterSalesTags.AddScriptRequest)
        {
            ScriptInfo = scriptInfo;
            AddMessage(ScriptInfo);
        }

        private AddScriptRequest(Message message)
            : base(message)
        {
            // Decoding looks the nested message up by AfterSalesTags.ScriptInfo, so the message
            // added in the public constructor must end up under that key.
            ScriptInfo = ScriptInfoMessage.Convert(GetMessage(AfterSalesTags.ScriptInfo));
        }

        public new static AddScriptRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.AddScriptRequest ? new AddScriptRequest(message) : null;
        }
    }
}
