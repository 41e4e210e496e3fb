namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid
{
    /// <summary>
    /// The stored files of a carotid 3D model: its surface and its model file.
    /// </summary>
    public class Carotid3DTokensInfo
    {
        public string Id { get; set; }

        public string SurfaceFileToken { get; set; }

        public string MdlFileToken { get; set; }
    }
}
