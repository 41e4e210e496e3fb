// Stand-in for Syncfusion.DocIO.DLS.FieldType of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public enum FieldType
    {
        FieldPage,
        FieldNumPages
    }
}
