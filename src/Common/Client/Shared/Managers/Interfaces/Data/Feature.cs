namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A feature (application) assigned to the account; Name selects the plugin.
    /// </summary>
    public class Feature
    {
        public string Id { get; }

        public string Name { get; }

        public Feature(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
