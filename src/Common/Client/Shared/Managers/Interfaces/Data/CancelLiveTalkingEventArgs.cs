/*
 * Event arguments naming the chat table and the sender whose live talking was cancelled.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class CancelLiveTalkingEventArgs : EventArgs
    {
        public string ChatTableId { get; }

        public string SenderId { get; }

        public CancelLiveTalkingEventArgs(string chatTableId, string senderId)
        {
            ChatTableId = chatTableId;
            SenderId = senderId;
        }
    }
}
