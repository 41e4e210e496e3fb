// Stands in for AppKit.NSAlert (Xamarin.Mac): a modal alert. RunModal writes the message and its buttons
// to the terminal and runs the main loop until the person answers with the driver's "answer" line.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace AppKit
{
    public class NSAlert : NSObject
    {
        /// <summary>
        /// What RunModal returns for the first button; the next ones follow it.
        /// </summary>
        private const int FirstButtonReturn = 1000;

        private readonly List<string> _buttons = new List<string>();
        private nint _response;

        internal static NSAlert Current { get; private set; }

        public string MessageText { get; set; } = string.Empty;

        /// <summary>
        /// Warning, as in AppKit, unless set; the driver shows a warning as "warning:", others as "alert:".
        /// </summary>
        public NSAlertStyle AlertStyle { get; set; } = NSAlertStyle.Warning;

        /// <summary>
        /// An alert given no button has an OK button.
        /// </summary>
        private IReadOnlyList<string> ButtonTitles => _buttons.Count == 0 ? new[] { "OK" } : _buttons;

        public NSButton AddButton(string title)
        {
            _buttons.Add(title);
            return new NSButton { Title = title };
        }

        public nint RunModal()
        {
            var previous = Current;
            Current = this;
            _response = 0;
            Console.WriteLine(ToString());
            MainLoop.Instance.RunUntil(() => _response != 0);
            Current = previous;
            return _response;
        }

        /// <summary>
        /// Presses button number (1 is the first); false when there is no such button.
        /// </summary>
        internal bool Answer(int number)
        {
            if (number < 1 || number > ButtonTitles.Count)
            {
                return false;
            }
            _response = FirstButtonReturn + number - 1;
            return true;
        }

        public override string ToString()
        {
            return $"{(AlertStyle == NSAlertStyle.Warning ? "warning" : "alert")}: {MessageText}  " + string.Join("  ", ButtonTitles.Select((title, i) => $"[{i + 1}] {title}"));
        }
    }
}
