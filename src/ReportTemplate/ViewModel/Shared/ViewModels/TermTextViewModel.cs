/*
 * Text input view model for terms containing "__" blanks, which the Tab command steps through by
 * selecting each blank in turn. SelectionStart, SelectionLength and IsTextFocused are bindable
 * state that the tab and insert logic read and write. UpdateDiagnoseTerm inserts a term at the
 * current selection or appends it on a new line, and the Clear command empties Value.
 */
namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    using System;
    using System.Windows.Input;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.miviVel.Report.Shared.Interfaces;
    using Alsaren.miviVel.Report.Shared.Models;

    public class TermTextViewModel : InputTextViewModel
    {
        /// <summary>
        /// Raised when Tab finds no blank anywhere in Value, so subscribers learn that there was
        /// nothing to select.
        /// </summary>
        public event EventHandler NoRedirectEvent;
        /// <summary>
        /// Two underscores mark a blank; its length also becomes the selection length when a blank
        /// is selected.
        /// </summary>
        private const string SearchString = "__";

        public bool IsTextFocused
        {
            get
            {
                return _isTextFocused;
            }

            set
            {
                if (_isTextFocused != value)
                {
                    _isTextFocused = value;
                    OnPropertyChanged("IsTextFocused");
                }
            }
        }

        public int SelectionLength
        {
            get
            {
                return _selectionLength;
            }

            set
            {
                if (_selectionLength != value)
                {
                    _selectionLength = value;
                    OnPropertyChanged(() => SelectionLength);
                }
            }
        }

        public int SelectionStart
        {
            get
            {
                return _selectionStart;
            }

            set
            {
                if (_selectionStart != value)
                {
                    _selectionStart = value;
                    OnPropertyChanged(() => SelectionStart);
                }
            }
        }

        public ICommand TabKeyCommand { get; private set; }

        public ButtonCommand ClearCommand { get; private set; }

        private bool _isTextFocused;
        private int _selectionLength;
        private int _selectionStart;

        public TermTextViewModel(IInputText element, IElementValue elementValue = null)
            : base(element, elementValue)
        {
            TabKeyCommand = new ButtonCommand(OnTabKeyCommandExecute);
            ClearCommand = new ButtonCommand(OnClearCommandExecute, "Clear");
        }

        private void OnClearCommandExecute(object o)
        {
            Value = string.Empty;
        }

        private void OnTabKeyCommandExecute(object o)
        {
            try
            {
                // Searching from the end of the current selection skips the blank just
                // selected. Example: "a __ b __" with 2/2 selected starts at 4 and finds 7. A
                // caret at the end restarts from 0.
                var startIndex = SelectionStart < Value.Length ? SelectionStart + SelectionLength : 0;
                // A stale selection that ends past the text would make IndexOf throw, so the
                // search restarts from 0. A start equal to the length is allowed and simply finds
                // nothing.
                if (startIndex > Value.Length)
                {
                    startIndex = 0;
                }

                var index = Value.IndexOf(SearchString, startIndex, StringComparison.Ordinal);
                // Nothing was found after the selection, so the search wraps to the start and the
                // last blank leads back to the first.
                if (index == -1)
                {
                    index = Value.IndexOf(SearchString, 0, StringComparison.Ordinal);
                }

                if (index != -1)
                {
                    SelectionStart = index;
                    SelectionLength = SearchString.Length;
                }
                else
                {
                    // There is no blank anywhere in the text.
                    OnNoRedirected();
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and swallowed, so a failed tab press only writes to the
                // log.
                Logger.WriteLineError(string.Format("OnTabKeyCommandExecute exception: {0}", exception));
            }
        }


        private void OnNoRedirected()
        {
            // Passes null event args and does nothing when there are no subscribers.
            NoRedirectEvent?.Invoke(this, null);
        }

        public void UpdateDiagnoseTerm(string diagnoseTerm)
        {
            // For null or empty text, concatenating with null yields just the term.
            if (string.IsNullOrEmpty(Value))
            {
                Value += diagnoseTerm;
            }
            else
            {
                // The caret is not at the end, so the selection is replaced. Example: with "a __
                // b", start 2, length 2 and term "x", the result is "a x b". Start plus length
                // must not exceed Value.Length, or Substring throws.
                if (SelectionStart != Value.Length)
                {
                    var selectionEnd = SelectionStart + SelectionLength;
                    Value = $"{Value.Substring(0, SelectionStart)}{diagnoseTerm}{Value.Substring(selectionEnd)}";
                }
                else
                {
                    // The caret is at the end, so the term goes on its own new line after the
                    // existing text.
                    Value += $"{Environment.NewLine}{diagnoseTerm}";
                }
            }

            // The caret moves to the end, so a following call appends on a new line unless the
            // selection is changed first.
            SelectionStart = Value.Length;
        }
    }
}
