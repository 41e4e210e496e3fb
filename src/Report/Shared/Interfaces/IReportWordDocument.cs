namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// A report laid out as a Word document, as the report generator gives it back.
    /// </summary>
    public interface IReportWordDocument
    {
    }
}
