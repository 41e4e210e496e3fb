/*
 * Carries a client's request to switch live video on or off for a named terminal and its camera,
 * both as typed properties and as tagged elements of the underlying message. The first constructor
 * builds an outgoing request and the second reads one back. Convert is the entry point for
 * received messages and returns null for any other tag.
 */
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    class ChangeTerminalLiveEnabledRequest: ClientRequestMessage
    {
        public bool TerminalLiveEnabled { get; }

        public bool CameraLiveEnabled { get; }

        public string TerminalName { get; }

        /// <summary>
        /// Each value is stored in its property and also added as an element under its
        /// LiveVideoTags key. The parameter order puts the terminal name between the two flags, so
        /// callers must not swap the booleans.
        /// </summary>
        public ChangeTerminalLiveEnabledRequest(bool terminalLiveEnabled, string terminalName, bool cameraLiveEnabled) :
            base(LiveVideoTags.ChangeTerminalLiveEnabledRequest)
        {
            TerminalLiveEnabled = terminalLiveEnabled;
            TerminalName = terminalName;
            AddMessage(LiveVideoTags.TerminalLiveEnabled, new BoolElement(terminalLiveEnabled));
            AddMessage(LiveVideoTags.TerminalName, new StringElement(terminalName));
            CameraLiveEnabled = cameraLiveEnabled;
            AddMessage(LiveVideoTags.CameraLiveEnabled, new BoolElement(CameraLiveEnabled));
        }

        public ChangeTerminalLiveEnabledRequest(Message message) : base(message)
        {
            TerminalName = GetElement<StringElement>(LiveVideoTags.TerminalName).Value;
            TerminalLiveEnabled = GetElement<BoolElement>(LiveVideoTags.TerminalLiveEnabled).Value;
            CameraLiveEnabled = GetElement<BoolElement>(LiveVideoTags.CameraLiveEnabled).Value;
        }

        public static ChangeTerminalLiveEnabledRequest Convert(Message message)
        {
            if (message.Tag != LiveVideoTags.ChangeTerminalLiveEnabledRequest)
                return null;
            return new ChangeTerminalLiveEnabledRequest(message);
        }
    }
}
