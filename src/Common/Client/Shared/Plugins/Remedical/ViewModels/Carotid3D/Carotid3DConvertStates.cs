namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Carotid3D
{
    /// <summary>
    /// Whether the carotid 3D model of an image is ready (its surface and model files stored).
    /// </summary>
    public enum Carotid3DConvertStates
    {
        NotConverted,
        Converted
    }
}
