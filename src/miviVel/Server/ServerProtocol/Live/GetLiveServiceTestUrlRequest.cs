/*
 * Defines the message that requests a live service URL for a terminal. The name-based constructor
 * stores the terminal name as a string element under the GetLiveServiceUrl tag. The message-based
 * constructor reads that element back. Convert returns null for any message carrying a different
 * tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;

namespace miviVel.Server.ServerProtocol.Live
{
    /// <summary>
    /// 获取LiveService的服务的相关数据
    /// </summary>
    public class GetLiveServiceTestUrlRequest : DictionaryMessage
    {
        public string TerminalName { get; }

        public GetLiveServiceTestUrlRequest(string terminalName)
            : base(LiveVideoTags.GetLiveServiceUrl)
        {
            TerminalName = terminalName;
            AddMessage(LiveVideoTags.TerminalName, new StringElement(TerminalName));
        }

        public GetLiveServiceTestUrlRequest(Message message)
            : base(message)
        {
            // The received message is expected to contain a TerminalName string element, since its
            // Value is read directly.
            TerminalName = GetElement<StringElement>(LiveVideoTags.TerminalName).Value;
        }

        public static GetLiveServiceTestUrlRequest Convert(Message message)
        {
            // Checking the tag before constructing means a caller can try Convert on any incoming
            // message and test the result for null.
            return message.Tag != LiveVideoTags.GetLiveServiceUrl ? null : new GetLiveServiceTestUrlRequest(message);
        }
    }
}
