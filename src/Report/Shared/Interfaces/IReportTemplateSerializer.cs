/*
 * Writes a template document to a file or a JSON string, and reads one back from a file.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    public interface IReportTemplateSerializer
    {
        void Serialize(string filePath,IReportTemplateDocument reportTemplateDocument);
        string GetSerializeJson(IReportTemplateDocument reportTemplateDocument);
		IReportTemplateDocument DeSerialize(string filePath);
    }
}
