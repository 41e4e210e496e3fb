// Stand-in for Syncfusion.DocIO.DLS.ContentControlProperties of the paid Syncfusion DocIO package,
// for a check box. Checking or unchecking it shows the character of that state in the control's
// first text range, as Word does.
namespace Syncfusion.DocIO.DLS
{
    public class ContentControlProperties
    {
        private readonly InlineContentControl _control;
        private bool _isChecked;

        internal ContentControlProperties(InlineContentControl control)
        {
            _control = control;
        }

        /// <summary>
        /// Word's own empty box, shown while unchecked.
        /// </summary>
        internal static CheckBoxState UncheckedState { get; } = new CheckBoxState { Font = "MS Gothic", Value = "\u2610" };

        public CheckBoxState CheckedState { get; set; } = new CheckBoxState { Font = "MS Gothic", Value = "\u2612" };

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                if (_control.ParagraphItems.FirstItem is WTextRange symbol)
                {
                    var state = value ? CheckedState : UncheckedState;
                    symbol.Text = state.Value;
                    symbol.CharacterFormat.FontName = state.Font;
                }
            }
        }
    }
}
