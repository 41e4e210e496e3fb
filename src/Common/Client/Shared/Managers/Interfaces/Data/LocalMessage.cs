using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A chat message kept locally. UpdateTime is UTC; TransferId names the sending of a message
    /// of this account, so the result of that sending can be matched to it.
    /// </summary>
    public class LocalMessage : LocalDbModelBase
    {
        public string TableId { get; set; }

        public string SenderId { get; set; }

        public string Content { get; set; }

        public DateTime UpdateTime { get; set; }

        public string TransferId { get; set; }

        public MessageStatus Status { get; set; }

        public bool HasRead { get; set; }
    }
}
