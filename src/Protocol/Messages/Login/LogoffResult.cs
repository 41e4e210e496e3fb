/*
 * Wraps a log-off status as a single integer element and restores the enum from that element when
 * decoding a LogoffResult-tagged message.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class LogoffResult : DictionaryMessage
	{
		public LogoffStatus Status { get; }

		public LogoffResult(LogoffStatus status)
			: base(LoginTags.LogoffResult)
		{
			Status = status;

			var statusElement = new IntegerElement((int)Status);

			AddMessage(LoginTags.LogoffStatus, statusElement);
		}

		protected LogoffResult(Message message)
			: base(message)
		{
			Status = (LogoffStatus)GetElement<IntegerElement>(LoginTags.LogoffStatus).Value;
		}

		/// <summary>
		/// Non-matching tags give null; a matching message still needs the status element for the
		/// constructor to read.
		/// </summary>
		public new static LogoffResult Convert(Message message)
		{
			if (message.Tag != LoginTags.LogoffResult)
			{
				return null;
			}

			return new LogoffResult(message);
		}
	}
}
