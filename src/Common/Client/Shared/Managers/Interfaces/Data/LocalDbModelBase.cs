using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Base of the models kept in the local database.
    /// </summary>
    public abstract class LocalDbModelBase : ILocalDbStorage
    {
        public string Id { get; set; }
    }
}
