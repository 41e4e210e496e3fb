/*
 * Client request that sends one parameter byte array to several terminals. The bytes are wrapped
 * in a buffer element and the terminal IDs in a nested list element; decoding reverses both,
 * reading the list entries back as strings.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class RemoteControlRequest: ClientRequestMessage {
		public byte[] Parameters { get; }
		public IReadOnlyList<string> TerminalIds { get; }
		public RemoteControlRequest(string[] terminalIds, byte[] parameters) : base(AfterSalesTags.RemoteControlRequest) {
			Parameters = parameters;
			AddMessage(AfterSalesTags.Parameters, new BufferElement(new ByteBuffer(parameters)));
			TerminalIds = new List<string>(terminalIds);
			var terminalIdList = new ListElement();
			foreach (var terminalId in terminalIds) {
				// Example: terminalIds {"A","B"} gives a list element with two entries, each
				// tagged TerminalId and holding one string.
				terminalIdList.AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
			}
			AddMessage(AfterSalesTags.TerminalIds, terminalIdList);
		}

		public RemoteControlRequest(Message message) : base(message) {
			Parameters = GetElement<BufferElement>(AfterSalesTags.Parameters).Value.GetBytes();
			TerminalIds = new List<string>(GetElement<ListElement>(AfterSalesTags.TerminalIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
		}

		public static RemoteControlRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.RemoteControlRequest ? new RemoteControlRequest(message) : null;
		}
	}
}
