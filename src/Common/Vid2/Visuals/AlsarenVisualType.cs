namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// The first byte of a serialized visual; AlsarenVisual.FromBytes picks the reader by it.
    /// </summary>
    public enum AlsarenVisualType
    {
        V2D,
        V3D
    }
}
