// Stand-in for Syncfusion.DocIO.DLS.WField of the paid Syncfusion DocIO package: a field that Word
// works out when it lays the pages out (the page number, the number of pages), written in the
// range's character format.
namespace Syncfusion.DocIO.DLS
{
    public class WField : WTextRange, IWField
    {
        internal WField(FieldType fieldType)
        {
            FieldType = fieldType;
        }

        internal FieldType FieldType { get; }
    }
}
