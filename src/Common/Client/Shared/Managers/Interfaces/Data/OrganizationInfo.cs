namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An organization (hospital) that terminals belong to.
    /// </summary>
    public class OrganizationInfo
    {
        public string Id { get; }

        public string Description { get; }

        public string OrganizationName { get; }

        /// <summary>
        /// The description when there is one, else the name.
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(Description) ? OrganizationName : Description;

        public OrganizationInfo(string id, string description, string country, string province, string organizationName, string city)
        {
            Id = id;
            Description = description;
            OrganizationName = organizationName;
        }
    }
}
