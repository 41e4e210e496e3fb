/*
 * Serializable connect message that adds no members of its own to RmControlMessage.
 */
using System;
using System.Runtime.Serialization;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl
{
	[Serializable]
	public class ConnectMessage : RmControlMessage
	{
		public ConnectMessage ()
		{
		}

		/// <summary>
		/// Deserialization constructor; the base restores all state, since this class declares no
		/// fields.
		/// </summary>
		protected ConnectMessage (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}
	}
}
