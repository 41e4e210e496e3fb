namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// The value kinds of VidExtendedData. They are stored by name, not by number.
    /// </summary>
    public enum ValueType
    {
        String,
        Double,
        Float,
        Integer,
        Long,
        Uint,
        Ulong,
        Ushort,
        Byte,
        Short
    }
}
