namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// The probe's type, stored as one byte in the probe record. The code names none of its
    /// values; it carries the byte it reads.
    /// </summary>
    public enum AlsarenProbeType
    {
    }
}
