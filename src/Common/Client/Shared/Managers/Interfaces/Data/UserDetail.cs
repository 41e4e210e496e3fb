namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A user as the server holds them; IsDeleted when the account no longer exists.
    /// </summary>
    public class UserDetail
    {
        public LocalUserAddress LocalUserAddress { get; }

        public bool IsDeleted { get; }

        public UserDetail(LocalUserAddress localUserAddress, bool isDeleted)
        {
            LocalUserAddress = localUserAddress;
            IsDeleted = isDeleted;
        }
    }
}
