/*
 * Describes one script by ID, name, description, version and file token, each as its own string
 * element. The public constructor encodes all five; the private one, reached only through Convert,
 * reads them back by tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class ScriptInfoMessage : DictionaryMessage {
		public string ScriptId { get; }
		public string ScriptName { get; }
		public string ScriptVersion { get; }
		public string FileToken { get; }
		public string Description { get; }

		public ScriptInfoMessage(string id, string name, string description, string version, string fileToken) : base(AfterSalesTags.ScriptInfo) {
			ScriptId = id;
			AddMessage(AfterSalesTags.ScriptId, new StringElement(ScriptId));
			ScriptName = name;
			AddMessage(AfterSalesTags.ScriptName, new StringElement(ScriptName));
			Description = description;
			// Stored under the ScriptDescription tag, which the decoder reads as well.
			AddMessage(AfterSalesTags.ScriptDescription, new StringElement(Description));
			ScriptVersion = version;
			AddMessage(AfterSalesTags.ScriptVersion, new StringElement(ScriptVersion));
			FileToken = fileToken;
			AddMessage(AfterSalesTags.FileToken, new StringElement(fileToken));
		}

		private ScriptInfoMessage(Message message) : base(message) {
			ScriptId = GetElement<StringElement>(AfterSalesTags.ScriptId).Value;
			ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
			ScriptVersion = GetElement<StringElement>(AfterSalesTags.ScriptVersion).Value;
			// Elements are read by tag, so this order need not match the order they were added in.
			Description = GetElement<StringElement>(AfterSalesTags.ScriptDescription).Value;
			FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
		}

		public static ScriptInfoMessage Convert(Message message) {
			return message.Tag == AfterSalesTags.ScriptInfo ? new ScriptInfoMessage(message) : null;
		}
	}
}
