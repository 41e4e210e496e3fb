/*
 * Declares the logging protocol tags. LogTag turns a LogTagId into a MessageTag, and LogTags holds
 * one static instance per id, created by InitializeTags. Reading a property before that call
 * returns null.
 */
namespace Alsaren.miviVel.Protocol
{
	using System;
	using IUS.Common.Transfer;

	class LogTag : MessageTag
	{
		/// <summary>
		/// Passes the enum's numeric value as the id and its name as the tag name. For a value not
		/// defined in LogTagId, ToString returns the number instead of a name.
		/// </summary>
		public LogTag(LogTagId id, TransferType type)
			: base((int)id, id.ToString(), type)
		{
		}
	}

	class LogTags
	{
		private static bool _initialized;

		public static MessageTag WriteLogRequest { get; private set; }
		public static MessageTag Owner { get; private set; }
		public static MessageTag Area { get; private set; }
		public static MessageTag Time { get; private set; }
		public static MessageTag Level { get; private set; }
		public static MessageTag ServiceType { get; private set; }
		public static MessageTag Message { get; private set; }

		internal static void InitializeTags()
		{
			if (!_initialized)
			{
				Owner = new LogTag(LogTagId.Owner, TransferType.String);
				Area = new LogTag(LogTagId.Area, TransferType.String);
				Time = new LogTag(LogTagId.Time, TransferType.DateTime);
				Level = new LogTag(LogTagId.Level, TransferType.Integer);
				ServiceType = new LogTag(LogTagId.ServiceType, TransferType.Integer);
				Message = new LogTag(LogTagId.Message, TransferType.String);
				// WriteLogRequest is the only Dictionary-typed tag here. The other six carry
				// single String, DateTime or Integer values.
				WriteLogRequest = new LogTag(LogTagId.WriteLogRequest, TransferType.Dictionary);

				_initialized = true;
			}
		}
	}
}
