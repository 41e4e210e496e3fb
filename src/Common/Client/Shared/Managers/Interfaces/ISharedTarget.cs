namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Whom something is shared with: a contact or a group, by its id.
    /// </summary>
    public interface ISharedTarget
    {
        string Id { get; }
    }
}
