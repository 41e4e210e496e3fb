namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The live video of a terminal shared in a chat, with a note. Content is
    /// "LIVE:terminalId:terminalName:text".
    /// </summary>
    public class ShareLiveMessageParameter : IShareMessageParameter
    {
        public string Text { get; }

        public string TerminalId { get; }

        public string TerminalName { get; }

        public string Content => $"LIVE:{TerminalId}:{TerminalName}:{Text}";

        public ShareLiveMessageParameter(string text, string terminalId, string terminalName)
        {
            Text = text;
            TerminalId = terminalId;
            TerminalName = terminalName;
        }
    }
}
