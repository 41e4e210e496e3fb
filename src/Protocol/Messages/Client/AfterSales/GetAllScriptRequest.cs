/*
 * Parameterless request tagged GetAllScriptRequest. Its Message constructor is private, so
 * received messages become this type only through Convert, which returns null for any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class GetAllScriptRequest : ClientRequestMessage
	{
		public GetAllScriptRequest() : base(AfterSalesTags.GetAllScriptRequest)
		{
		}

		private GetAllScriptRequest(Message message) : base(message)
		{
		}

		public static GetAllScriptRequest Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetAllScriptRequest)
			{
				return new GetAllScriptRequest(message);
			}
			return null;
		}
	}
}
