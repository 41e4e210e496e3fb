namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The live video of a terminal shared in a chat. Content is the one a live message has,
    /// "LIVE:terminalId:terminalName", which has no place for the note (Text).
    /// </summary>
    public class ShareLiveMessageParameter : IShareMessageParameter
    {
        public string Text { get; }

        public string TerminalId { get; }

        public string TerminalName { get; }

        public string Content => $"LIVE:{TerminalId}:{TerminalName}";

        public ShareLiveMessageParameter(string text, string terminalId, string terminalName)
        {
            Text = text;
            TerminalId = terminalId;
            TerminalName = terminalName;
        }
    }
}
