namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    /// <summary>
    /// A chat message inviting to watch a terminal's live video.
    /// </summary>
    public interface ILiveMessageViewModel
    {
        string TerminalId { get; }

        string TerminalDisplayName { get; }
    }
}
