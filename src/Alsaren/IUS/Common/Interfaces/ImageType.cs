namespace Alsaren.IUS.Common.Interfaces
{
    /// <summary>
    /// Where a report image comes from. It travels as its integer value.
    /// </summary>
    public enum ImageType
    {
        Local,
        Remote,
        Ob,
        WorkSheet
    }
}
