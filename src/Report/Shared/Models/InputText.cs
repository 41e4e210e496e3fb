/*
 * A text element used as report input, with a read-only flag; its default value is empty text, and
 * Clone copies the base text settings plus that flag onto a new instance created with a null
 * parent.
 */
using Newtonsoft.Json;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class InputText : TextElement, IInputText
    {
        public bool IsReadOnly { get; set; }

        public InputText(IElement parent) : base(parent)
        {
            ElementType = ElementType.InputText;
        }

        public IElementValue GetDefaultValue()
        {
            return new TextElementValue(string.Empty);
        }

        public override IElement Clone()
        {
            var clone = new InputText(null);
            InitializeCloneTextElement(clone);
            clone.IsReadOnly = IsReadOnly;
            return clone;
        }
    }
}
