using System;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages
{
    /// <summary>
    /// One line of a chat table. Time is the message's UTC time, the cutoff when older messages
    /// are paged in.
    /// </summary>
    internal abstract class ChatMessageBaseViewModel : ViewModel
    {
        public string MessageId { get; }

        public DateTime Time { get; }

        protected ChatMessageBaseViewModel(string tableId, string messageId, DateTime time)
        {
            MessageId = messageId;
            Time = time;
        }
    }
}
