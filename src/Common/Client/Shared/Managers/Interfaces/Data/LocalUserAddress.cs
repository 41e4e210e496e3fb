namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A user of the cloud (contact, group member or doctor), kept locally.
    /// </summary>
    public class LocalUserAddress : LocalDbModelBase, IAddress
    {
        public string Name { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string NickName { get; set; }

        public string FullName { get; set; }

        public string RemarkName { get; set; }

        public byte[] SmallAvatar { get; set; }

        /// <summary>
        /// The token of the full size avatar.
        /// </summary>
        public string AvatarImageToken { get; set; }

        public string Phone { get; set; }

        public string Hospital { get; set; }

        public string Region { get; set; }

        /// <summary>
        /// The remark this account gave the user, else the user's nick name, else the account name.
        /// </summary>
        public string DisplayName => !string.IsNullOrEmpty(RemarkName) ? RemarkName : !string.IsNullOrEmpty(NickName) ? NickName : Name;
    }
}
