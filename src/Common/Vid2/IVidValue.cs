namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// A typed value of VidExtendedData: Type names the value kind written beside its text.
    /// </summary>
    public interface IVidValue
    {
        ValueType Type { get; }

        object GetValue();
    }
}
