namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A chat group the account belongs to, kept locally.
    /// </summary>
    public class LocalGroupAddress : LocalDbModelBase, IAddress
    {
        public string Name { get; set; }

        public string DisplayName => Name;
    }
}
