/*
 * Single-choice selector element holding a list of option strings, a display style and a read-only
 * flag. Its default value is empty text, and Clone copies the text settings and these fields into
 * a parentless instance.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class SingleSelected : TextElement, ISingleSelected
    {
        public bool IsReadOnly { get; set; }
        public List<string> Items { get; set; }
        public SelectorDisplayStyle DisplayStyle { get; set; }


        public SingleSelected(IElement parent) : base(parent)
        {
            DisplayStyle = SelectorDisplayStyle.OnlyShowSelectedItem;
            ElementType = ElementType.SingleSelected;
            Items = new List<string>();
        }

        public IElementValue GetDefaultValue()
        {
            return new TextElementValue(string.Empty);
        }

        public override IElement Clone()
        {
            var element = new SingleSelected(null);
            InitializeCloneTextElement(element);
            element.IsReadOnly = IsReadOnly;
            // ToList gives the clone its own list, so adding items to one selector leaves the
            // other unchanged.
            element.Items = Items.ToList();
            element.DisplayStyle = DisplayStyle;

            return element;
        }
    }
}
