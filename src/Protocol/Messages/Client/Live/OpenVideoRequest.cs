/*
 * Builds and parses the client request to open live video for a terminal. It carries a user id, a
 * terminal id and a login source. The public constructor writes the three values as tagged
 * elements. Convert checks the message tag and, on a match, reads the values back through the
 * private constructor.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    public class OpenVideoRequest : ClientRequestMessage
    {
        public string UserId { get; }

        public string TerminalId { get; }

        public LoginSource Source { get; }

        public OpenVideoRequest(string userId, string terminalId, LoginSource source)
            : base(LiveVideoTags.OpenVideoRequest)
        {
            UserId = userId;
            TerminalId = terminalId;
            Source = source;
            AddMessage(LiveVideoTags.UserId, new StringElement(UserId));
            AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
            // The enum travels as its integer value. The parsing constructor casts it back without
            // a range check, so an undefined number comes through unchanged.
            AddMessage(LiveVideoTags.LoginSource, new IntegerElement((int) Source));
        }

        private OpenVideoRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(LiveVideoTags.UserId).Value;
            TerminalId = GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
            Source = (LoginSource) GetElement<IntegerElement>(LiveVideoTags.LoginSource).Value;
        }

        public static OpenVideoRequest Convert(Message message)
        {
            // Returns null for any other tag instead of parsing, so one message can be tested
            // against several Convert methods in turn.
            return message.Tag != LiveVideoTags.OpenVideoRequest ? null : new OpenVideoRequest(message);
        }
    }
}
