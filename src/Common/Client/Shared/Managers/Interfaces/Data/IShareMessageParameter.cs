namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Something shared with a contact or a group, as the content of the chat message that
    /// carries it.
    /// </summary>
    public interface IShareMessageParameter
    {
        string Content { get; }
    }
}
