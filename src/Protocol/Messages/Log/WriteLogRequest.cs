/*
 * Carries one log entry as a tagged dictionary message: level, service type, timestamp and text.
 * The public constructor stores each value as an element, with the two enums sent as integers. The
 * private constructor is reachable only through Convert and rebuilds the entry from a received
 * message whose tag is WriteLogRequest.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Log
{
    class WriteLogRequest:DictionaryMessage
    {
        public DateTime Time { get; }

        public LogLevel Level { get; }

        public LogServiceType ServiceType { get; }

        public string Message { get; }
        
        public WriteLogRequest(LogLevel level, LogServiceType serviceType, DateTime time, string message) : base(LogTags.WriteLogRequest)
        {
            Message = message;
            Time = time;
            Level = level;
            ServiceType = serviceType;
            var elementMessage = new StringElement(message);
            // Enums travel as their integer value and the receiving side casts them back, so both
            // ends must agree on the enum numbering.
            var elementLevel = new IntegerElement((int)level);
            var elementServiceType = new IntegerElement((int)serviceType);
            var elementTime = new DateTimeElement(time);
            AddMessage(LogTags.Message, elementMessage);
            AddMessage(LogTags.Level, elementLevel);
            AddMessage(LogTags.ServiceType, elementServiceType);
            AddMessage(LogTags.Time, elementTime);
        }

        private WriteLogRequest(Message message):base(message)
        {
            Message = GetElement<StringElement>(LogTags.Message).Value;
            Time = GetElement<DateTimeElement>(LogTags.Time).Value;
            Level = (LogLevel) GetElement<IntegerElement>(LogTags.Level).Value;
            ServiceType = (LogServiceType) GetElement<IntegerElement>(LogTags.ServiceType).Value;
        }

        /// <summary>
        /// Returns null for any other tag, so callers must check the result before using it.
        /// </summary>
        public static WriteLogRequest Convert(Message message)
        {
            if (message.Tag == LogTags.WriteLogRequest)
                return new WriteLogRequest(message);

            return null;
        }
    }
}
