using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The line a chat gets when a talk in it ends: who called, how, and how long it lasted.
    /// </summary>
    public class LiveTalkingChatMessage : ChatMessage
    {
        public LiveTalkingChatMessage(string id, string tableId, string senderId, string content, string htmlBody, DateTime time, bool isFromSelf)
            : base(id, tableId, senderId, content, time, isFromSelf)
        {
        }
    }
}
