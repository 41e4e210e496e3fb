namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Arguments of a carotid 3D model download.
    /// </summary>
    public interface ICarotid3DDownloadArgs
    {
    }
}
