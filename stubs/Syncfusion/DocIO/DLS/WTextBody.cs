// Stand-in for Syncfusion.DocIO.DLS.WTextBody of the paid Syncfusion DocIO package: paragraphs and
// tables in order, as in a section body, a header or footer, or a table cell.
namespace Syncfusion.DocIO.DLS
{
    public class WTextBody : Entity
    {
        internal WTextBody(Entity owner)
        {
            Owner = owner;
            ChildEntities = new EntityCollection(this);
        }

        public EntityCollection ChildEntities { get; }

        public IWParagraph AddParagraph()
        {
            var paragraph = new WParagraph();
            ChildEntities.Add(paragraph);
            return paragraph;
        }

        public IWTable AddTable()
        {
            var table = new WTable();
            ChildEntities.Add(table);
            return table;
        }
    }
}
