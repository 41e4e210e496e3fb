namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// One changed piece of a contact's profile.
    /// </summary>
    public interface IChangedContactInfo
    {
        string ContactId { get; }
    }
}
