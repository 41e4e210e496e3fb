namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// An element that sits in a line of a paragraph.
    /// </summary>
    public interface IInLineElemnt : IElement
    {
    }
}
