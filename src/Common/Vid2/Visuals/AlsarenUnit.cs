namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// The physical unit of an image region's axes.
    /// </summary>
    public enum AlsarenUnit
    {
        cm,
        mm
    }
}
