// Stand-in for Syncfusion.DocIO.DLS.WParagraph of the paid Syncfusion DocIO package: text ranges,
// fields, pictures, shapes and content controls in order, with the paragraph's format and the
// format of its paragraph mark (BreakCharacterFormat).
namespace Syncfusion.DocIO.DLS
{
    public class WParagraph : Entity, IWParagraph
    {
        internal WParagraph()
        {
            Items = new EntityCollection(this);
        }

        public WParagraphFormat ParagraphFormat { get; } = new WParagraphFormat();

        public WCharacterFormat BreakCharacterFormat { get; } = new WCharacterFormat();

        internal EntityCollection Items { get; }

        public IWTextRange AppendText(string text)
        {
            var range = new WTextRange { Text = text };
            Items.Add(range);
            return range;
        }

        public Shape AppendShape(AutoShapeType autoShapeType, float width, float height)
        {
            var shape = new Shape(autoShapeType, width, height);
            Items.Add(shape);
            return shape;
        }

        /// <summary>
        /// The field's code comes from its type; the name is what Word shows for a merge field,
        /// which these types are not.
        /// </summary>
        public IWField AppendField(string fieldName, FieldType fieldType)
        {
            var field = new WField(fieldType);
            Items.Add(field);
            return field;
        }

        public IWPicture AppendPicture(byte[] imageBytes)
        {
            var picture = new WPicture(imageBytes);
            Items.Add(picture);
            return picture;
        }

        public InlineContentControl AppendInlineContentControl(ContentControlType controlType)
        {
            var control = new InlineContentControl();
            Items.Add(control);
            return control;
        }
    }
}
