/*
 * Reply holding ScriptInfoMessage entries packed into one ListElement under the ScriptInfos key.
 * The outgoing constructor appends each info in enumeration order, and the incoming one maps every
 * list entry back through ScriptInfoMessage.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class GetAllScriptResult : DictionaryMessage
	{
		public IEnumerable<ScriptInfoMessage> ScriptInfos { get; }

		public GetAllScriptResult(IEnumerable<ScriptInfoMessage> scriptInfos) : base(AfterSalesTags.GetAllScriptResult)
		{
			// Each info is added to the list element as a message in its own right, in the order
			// the sequence yields it.
			var infos = scriptInfos.ToList();
			var listElement = new ListElement();
			foreach (var info in infos)
			{
				listElement.AddMessage(info);
			}
			ScriptInfos = scriptInfos;
			AddMessage(AfterSalesTags.ScriptInfos, listElement);
		}

		private GetAllScriptResult(Message message) : base(message)
		{
			// The mapped results are materialised with ToList, so ScriptInfos is a fixed list on
			// the receiving side.
			ScriptInfos = GetElement<ListElement>(AfterSalesTags.ScriptInfos).Value.Select(ScriptInfoMessage.Convert).ToList();
		}

		public static GetAllScriptResult Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetAllScriptResult)
			{
				return new GetAllScriptResult(message);
			}
			return null;
		}
	}
}
