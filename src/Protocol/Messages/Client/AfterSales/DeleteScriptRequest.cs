/*
 * Client request carrying a single script id string. The public constructor encodes it under
 * AfterSalesTags.ScriptId and the private constructor reads it back. Convert returns null unless
 * the message tag is DeleteScriptRequest.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class DeleteScriptRequest : ClientRequestMessage
    {
        public string ScriptId { get; }

        public DeleteScriptRequest(string id)
            : base(AfterSalesTags.DeleteScriptRequest)
        {
            ScriptId = id;
            AddMessage(AfterSalesTags.ScriptId, new StringElement(ScriptId));
        }

        private DeleteScriptRequest(Message message)
            : base(message)
        {
            ScriptId = GetElement<StringElement>(AfterSalesTags.ScriptId).Value;
        }

        public new static DeleteScriptRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.DeleteScriptRequest ? new DeleteScriptRequest(message) : null;
        }
    }
}
