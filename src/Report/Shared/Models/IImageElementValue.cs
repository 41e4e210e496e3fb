namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// A value that holds an image, so values of different image kinds share one list.
    /// </summary>
    public interface IImageElementValue : IElementValue
    {
    }
}
