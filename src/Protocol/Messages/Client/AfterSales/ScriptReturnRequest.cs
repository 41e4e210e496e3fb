/*
 * Client request naming a script by name and ID, both as string elements. The private decoding
 * constructor is reached through Convert, which returns null when the tag is not
 * ScriptReturnRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class ScriptReturnRequest : ClientRequestMessage {
		public string ScriptName { get; }
		public string ScriptId { get; }
		public ScriptReturnRequest(string scriptName, string scriptId) : base(AfterSalesTags.ScriptReturnRequest) {
			ScriptName = scriptName;
			ScriptId = scriptId;
			// Both elements are built from the properties just assigned, so in this constructor
			// each property matches its encoded element.
			AddMessage(AfterSalesTags.ScriptName, new StringElement(ScriptName));
			AddMessage(AfterSalesTags.ScriptId, new StringElement(ScriptId));
		}

		private ScriptReturnRequest(Message message) : base(message) {
			ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
			ScriptId = GetElement<StringElement>(AfterSalesTags.ScriptId).Value;
		}

		public static ScriptReturnRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.ScriptReturnRequest ? new ScriptReturnRequest(message) : null;
		}
	}
}
