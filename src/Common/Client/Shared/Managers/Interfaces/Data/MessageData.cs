namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The result of one sending of a chat message.
    /// </summary>
    public class MessageData
    {
        public string TransferId { get; }

        public MessageStatus Status { get; }

        public MessageData(string transferId, MessageStatus status)
        {
            TransferId = transferId;
            Status = status;
        }
    }
}
