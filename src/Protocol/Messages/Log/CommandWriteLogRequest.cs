/*
 * Wraps a command string and a service identifier as a tagged dictionary message so they can be
 * sent and rebuilt. One constructor writes both values as string elements under their tags, and
 * the other reads them back from a received message. Convert takes the reading path only when the
 * tag matches.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Log
{
    class CommandWriteLogRequest : DictionaryMessage
    {
        public string Command { get; }
        public string ServiceIdName { get; }

        public CommandWriteLogRequest(string command, string serviceIdName):base(CommandWriteLogTags.CommandWriteLogRequest)
        {
            Command = command;
            ServiceIdName = serviceIdName;
            var elementMessage = new StringElement(command);
            var elementServiceIdName = new StringElement(serviceIdName);
            AddMessage(CommandWriteLogTags.Command, elementMessage);
            AddMessage(CommandWriteLogTags.ServiceIdName, elementServiceIdName);
        }

        /// <summary>
        /// Reads both fields from an existing message by the same two tags the building constructor
        /// writes, so a field added to one constructor needs a matching line in the other.
        /// </summary>
        public CommandWriteLogRequest(Message message):base(message)
        {
            Command = GetElement<StringElement>(CommandWriteLogTags.Command).Value;
            ServiceIdName = GetElement<StringElement>(CommandWriteLogTags.ServiceIdName).Value;
        }

        public static CommandWriteLogRequest Convert(Message message)
        {
            if (message.Tag == CommandWriteLogTags.CommandWriteLogRequest)
                return new CommandWriteLogRequest(message);

            return null;
        }
    }
}
