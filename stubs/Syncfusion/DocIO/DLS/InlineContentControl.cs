// Stand-in for Syncfusion.DocIO.DLS.InlineContentControl of the paid Syncfusion DocIO package: a
// check box content control in a paragraph. It starts holding one text range with the unchecked
// box; what is added to ParagraphItems follows it inside the control.
namespace Syncfusion.DocIO.DLS
{
    public class InlineContentControl : Entity
    {
        internal InlineContentControl()
        {
            ParagraphItems = new EntityCollection(this);
            ContentControlProperties = new ContentControlProperties(this);
            var symbol = new WTextRange();
            ParagraphItems.Add(symbol);
            ContentControlProperties.IsChecked = false;
        }

        public EntityCollection ParagraphItems { get; }

        public ContentControlProperties ContentControlProperties { get; }
    }
}
