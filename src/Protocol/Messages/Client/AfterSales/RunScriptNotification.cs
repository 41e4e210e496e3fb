/*
 * Describes a script to run: file token, name, version and a list of extra parameters. The
 * parameters are added as whole messages into a nested list element, and decoding maps each entry
 * through AdditionParameterMessage.Convert. Only Convert can reach the private decoding
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class RunScriptNotification : DictionaryMessage {
		public string ScriptName { get; }
		public string ScriptVersion { get; }
		public string FileToken { get; }
		public IEnumerable<AdditionParameterMessage> Parameters { get; }

		public RunScriptNotification(string fileToken, string scriptName, string version, IEnumerable<AdditionParameterMessage> additionParameters) : base(AfterSalesTags.RunScriptNotification) {
			FileToken = fileToken;
			AddMessage(AfterSalesTags.FileToken, new StringElement(FileToken));
			ScriptName = scriptName;
			AddMessage(AfterSalesTags.ScriptName, new StringElement(ScriptName));
			ScriptVersion = version;
			AddMessage(AfterSalesTags.ScriptVersion, new StringElement(ScriptVersion));
			var additionParameterList = new ListElement();
			// ToList enumerates the sequence once before any entry is added; a null sequence
			// throws ArgumentNullException.
			foreach (var parameter in additionParameters.ToList())
				additionParameterList.AddMessage(parameter);
			AddMessage(AfterSalesTags.AdditionParameters, additionParameterList);
		}

		private RunScriptNotification(Message message) : base(message) {
			FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
			ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
			ScriptVersion = GetElement<StringElement>(AfterSalesTags.ScriptVersion).Value;
			// ToList materialises the converted entries, so enumerating Parameters does not rerun
			// the conversion.
			Parameters = GetElement<ListElement>(AfterSalesTags.AdditionParameters).Value.Select(AdditionParameterMessage.Convert).ToList();
		}

		public static RunScriptNotification Convert(Message message) {
			return message.Tag == AfterSalesTags.RunScriptNotification ? new RunScriptNotification(message) : null;
		}
	}
}
