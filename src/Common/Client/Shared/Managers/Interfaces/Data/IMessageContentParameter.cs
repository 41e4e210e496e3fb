namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A chat message to send: its id, its chat table and its content as it is sent and stored.
    /// </summary>
    public interface IMessageContentParameter
    {
        string MessageId { get; }

        string TableId { get; }

        string Content { get; }
    }
}
