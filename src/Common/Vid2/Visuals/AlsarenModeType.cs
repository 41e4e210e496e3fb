namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// The type of a visual's mode; a visual's ActiveModeType names which of its modes is shown.
    /// </summary>
    public enum AlsarenModeType
    {
        Undefined
    }
}
