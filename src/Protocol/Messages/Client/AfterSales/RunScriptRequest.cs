/*
 * Client request to run a script on one terminal, carrying the terminal ID, a maintenance type, a
 * script version and extra parameters. The enum travels as an integer element. The parameters are
 * sent as whole messages inside a nested list element, which decoding maps back through
 * AdditionParameterMessage.Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class RunScriptRequest : ClientRequestMessage {
		public string TerminalId { get; }
		public string ScriptVersion { get; }
		public RemoteMaintenanceType RemoteMaintenanceType { get; }
		public IEnumerable<AdditionParameterMessage> Parameters { get; }
		public RunScriptRequest(string terminalId, string version, RemoteMaintenanceType remoteMaintenanceType, IEnumerable<AdditionParameterMessage> additionParameters) : base(AfterSalesTags.RunScriptRequest) {
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
			RemoteMaintenanceType = remoteMaintenanceType;
			// Sent as its underlying int value, so both ends must number the enum members the same
			// way.
			AddMessage(AfterSalesTags.RemoteMaintenanceType, new IntegerElement((int)RemoteMaintenanceType));
			ScriptVersion = version;
			AddMessage(AfterSalesTags.ScriptVersion, new StringElement(ScriptVersion));
			var additionParameterList = new ListElement();
			foreach (var parameter in additionParameters.ToList())
				additionParameterList.AddMessage(parameter);
			AddMessage(AfterSalesTags.AdditionParameters, additionParameterList);
		}

		private RunScriptRequest(Message message) : base(message) {
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
			// The cast does not check the value: an integer with no matching RemoteMaintenanceType
			// member is kept as is.
			RemoteMaintenanceType = (RemoteMaintenanceType)GetElement<IntegerElement>(AfterSalesTags.RemoteMaintenanceType).Value;
			ScriptVersion = GetElement<StringElement>(AfterSalesTags.ScriptVersion).Value;
			Parameters = GetElement<ListElement>(AfterSalesTags.AdditionParameters).Value.Select(AdditionParameterMessage.Convert).ToList();
		}

		public static RunScriptRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.RunScriptRequest ? new RunScriptRequest(message) : null;
		}
	}
}
