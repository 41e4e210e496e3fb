using System;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages
{
    /// <summary>
    /// A line of the chat that no user sent, shown as its content.
    /// </summary>
    internal class SystemMessageViewModel : ChatMessageBaseViewModel
    {
        public SystemMessageViewModel(string tableId, string messageId, DateTime time, string content)
            : base(tableId, messageId, time)
        {
        }
    }
}
