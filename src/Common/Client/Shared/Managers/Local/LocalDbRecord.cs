using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// A model kept in the account's database: its type, and the model as JSON. The Id joins the
    /// type and the model's Id, so models of different types may share an Id.
    /// </summary>
    public class LocalDbRecord : IStorage
    {
        public string Id { get; set; }

        public string TypeName { get; set; }

        public string Json { get; set; }
    }
}
