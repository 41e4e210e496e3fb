using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid
{
    /// <summary>
    /// How a carotid 3D image was scanned and where its model is stored.
    /// </summary>
    public class CarotidInfo
    {
        public CarotidScanType CarotidScanType { get; set; }

        public CarotidScanDirection CarotidScanDirection { get; set; }

        public Carotid3DTokensInfo Carotid3DTokens { get; set; }
    }
}
