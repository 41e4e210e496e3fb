/*
 * Client request carrying a script name, a script ID and two test properties, all as string
 * elements. The public constructor encodes them, and the private one, reached through Convert,
 * reads all four back by tag.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class TestCreateNewRequqst : ClientRequestMessage {
		/// <summary>
		/// The setters change only the property: the elements were encoded at construction from the
		/// earlier values, so a later assignment does not change the encoded message.
		/// </summary>
		public string ScriptName { get; set; }
		public string ScriptId { get; set; }
		public string TestProperty1 { get; set; }
		public string TestProperty2 { get; set; }
		public TestCreateNewRequqst(string scriptName, string scriptId, string testProperty1,string testProperty2) : base(AfterSalesTags.TestCreateNewRequqst) {
			ScriptName = scriptName;
			ScriptId = scriptId;
			AddMessage(AfterSalesTags.ScriptName, new StringElement(ScriptName));
			AddMessage(AfterSalesTags.ScriptId, new StringElement(ScriptId));
			TestProperty1 = testProperty1;
			TestProperty2 = testProperty2;
			AddMessage(AfterSalesTags.TestProperty1, new StringElement(TestProperty1));
			AddMessage(AfterSalesTags.TestProperty2, new StringElement(TestProperty2));
		}

		private TestCreateNewRequqst(Message message) : base(message) {
			// Elements are looked up by tag, so reading ScriptId before ScriptName works even
			// though they were added in the reverse order.
			ScriptId = GetElement<StringElement>(AfterSalesTags.ScriptId).Value;
			ScriptName = GetElement<StringElement>(AfterSalesTags.ScriptName).Value;
			TestProperty1 = GetElement<StringElement>(AfterSalesTags.TestProperty1).Value;
			TestProperty2 = GetElement<StringElement>(AfterSalesTags.TestProperty2).Value;
		}

		public static TestCreateNewRequqst Convert(Message message) {
			return message.Tag == AfterSalesTags.TestCreateNewRequqst ? new TestCreateNewRequqst(message) : null;
		}
	}
}
