using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// Marks a model that is kept in the local database under its Id.
    /// </summary>
    public interface ILocalDbStorage : IStorage
    {
    }
}
