using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// What the chat list shows of a chat table: the summary of its last message and its time.
    /// </summary>
    public class MessageInfo
    {
        public string Summary { get; }

        public DateTime LastUpdateTime { get; }

        public MessageInfo(string summary, DateTime lastUpdateTime)
        {
            Summary = summary;
            LastUpdateTime = lastUpdateTime;
        }
    }
}
