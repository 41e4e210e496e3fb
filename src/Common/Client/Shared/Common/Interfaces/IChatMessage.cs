namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// A message of a chat conversation.
    /// </summary>
    public interface IChatMessage
    {
    }
}
