/*
 * Fixed-text element whose Text setter keeps LineLength in step with the text; the constructor
 * starts it with a translated default text.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class StaticText : TextElement, IStaticText
    {
        private string _text;

        public string Text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    // Null or empty text gives 0, otherwise the character count, so "Total" gives
                    // 5; setting an unchanged value skips the update.
                    LineLength = string.IsNullOrEmpty(_text) ? 0 : _text.Length;
                }
            }
        }

        public StaticText(IElement parent) : base(parent)
        {
            ElementType = ElementType.StaticText;
            Text = TranslateHelper.Translate("DefaultStaticTextValue");
        }

        public override IElement Clone()
        {
            var element = new StaticText(null);
            InitializeCloneTextElement(element);
            element.Text = Text;
            return element;
        }
    }
}
