namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// An entry of the address book, a contact or a group, under the name it is shown by.
    /// </summary>
    public interface IAddress : ISharedTarget
    {
        string DisplayName { get; }
    }
}
