// Stands in for AppKit.NSComboBox (Xamarin.Mac): a text field with a list of items; selecting an item
// sets the text.
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSComboBox : NSTextField
    {
        private readonly List<NSObject> _items = new List<NSObject>();
        private int _selectedIndex = -1;

        public NSComboBox()
        {
        }

        public NSComboBox(CGRect frameRect) : base(frameRect)
        {
        }

        public NSObject SelectedValue => _selectedIndex < 0 ? null : _items[_selectedIndex];

        internal IReadOnlyList<NSObject> Items => _items;

        public void Add(NSObject value)
        {
            _items.Add(value);
        }

        public void RemoveAll()
        {
            _items.Clear();
            _selectedIndex = -1;
        }

        /// <summary>
        /// Selects the first item equal to value and shows its text; with none equal, nothing is selected.
        /// </summary>
        public void Select(NSObject value)
        {
            _selectedIndex = _items.IndexOf(value);
            if (_selectedIndex >= 0)
            {
                StringValue = value.ToString();
            }
        }
    }
}
