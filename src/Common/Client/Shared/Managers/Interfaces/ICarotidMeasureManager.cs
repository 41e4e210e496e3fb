using Alsaren.IUS.Common.Client;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Measuring on carotid images.
    /// </summary>
    public interface ICarotidMeasureManager : IClientManager
    {
    }
}
