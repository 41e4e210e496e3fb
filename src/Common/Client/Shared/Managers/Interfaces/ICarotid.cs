using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Carotid 3D models of exam records.
    /// </summary>
    public interface ICarotid : IFeature, IDisposable
    {
        void GetFile(string fileName, string filePath);
    }
}
