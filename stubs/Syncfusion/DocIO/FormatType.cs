// Stand-in for Syncfusion.DocIO.FormatType of the paid Syncfusion DocIO package: the file format a document is saved in.
namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Docx
    }
}
