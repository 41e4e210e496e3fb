/*
 * Combines DocIO's WordDocument with IReportWordDocument, adding no members of its own.
 */
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace miviVel.ReportGenerator
{
    public class ReportWordDocument : WordDocument, IReportWordDocument
    {
    }
}
