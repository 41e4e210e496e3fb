// Stand-in for Syncfusion.DocIO.DLS.IWParagraph of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// Only the paragraph members used here; Syncfusion's interface has more.
    /// </summary>
    public interface IWParagraph : IEntity
    {
        WParagraphFormat ParagraphFormat { get; }

        WCharacterFormat BreakCharacterFormat { get; }

        IWTextRange AppendText(string text);

        Shape AppendShape(AutoShapeType autoShapeType, float width, float height);

        IWField AppendField(string fieldName, FieldType fieldType);

        IWPicture AppendPicture(byte[] imageBytes);

        InlineContentControl AppendInlineContentControl(ContentControlType controlType);
    }
}
