/*
 * Pairs a report server type with its URL in a tagged dictionary message. The type travels as an
 * integer and is cast back when Convert sees the ServerInfoMessage tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    class ServerInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// The properties have public setters, but the elements are built once in the constructor
        /// from the values passed in, and the setters do not touch them.
        /// </summary>
        public ReportServerType ServerType { get; set; }

        public string ServerUrl { get; set; }

        public ServerInfoMessage(ReportServerType serverType, string serverUrl):base(ReportTags.ServerInfoMessage)
        {
            ServerType = serverType;
            ServerUrl = serverUrl;
            AddMessage(ReportTags.ServerType,new IntegerElement((int)ServerType));
            AddMessage(ReportTags.ServerUrl, (new StringElement(ServerUrl)));
        }

        private ServerInfoMessage(Message message):base(message)
        {
            ServerType = (ReportServerType)(GetElement<IntegerElement>(ReportTags.ServerType).Value);
            ServerUrl = GetElement<StringElement>(ReportTags.ServerUrl).Value;
        }

        public static ServerInfoMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.ServerInfoMessage)
            {
                return new ServerInfoMessage(message);
            }
            return null;
        }
    }
}
