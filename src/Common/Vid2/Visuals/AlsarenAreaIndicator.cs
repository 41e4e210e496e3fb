namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// Tags a tissue area, stored as one byte. The code names none of its values; it carries the
    /// byte it reads.
    /// </summary>
    public enum AlsarenAreaIndicator
    {
    }
}
