using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Carotid.CarotidMeasure
{
    /// <summary>
    /// Registered for the carotid measure; nothing calls it yet.
    /// </summary>
    public class CarotidMeasureManager : ClientManager, ICarotidMeasureManager
    {
    }
}
