// Stands in for AppKit.NSTabView (Xamarin.Mac): tabs, one of them selected.
using System.Collections.Generic;

namespace AppKit
{
    public class NSTabView : NSView
    {
        private readonly List<NSTabViewItem> _items = new List<NSTabViewItem>();

        public NSTabViewItem[] Items => _items.ToArray();

        public nint Count => _items.Count;

        internal NSTabViewItem Selected { get; private set; }

        public void Insert(NSTabViewItem tabViewItem, nint index)
        {
            _items.Insert((int)index, tabViewItem);
            Selected ??= tabViewItem;
        }

        /// <summary>
        /// Removing the selected tab selects the first one left.
        /// </summary>
        public void Remove(NSTabViewItem tabViewItem)
        {
            _items.Remove(tabViewItem);
            if (Selected == tabViewItem)
            {
                Selected = _items.Count > 0 ? _items[0] : null;
            }
        }

        public void Select(NSTabViewItem tabViewItem)
        {
            Selected = tabViewItem;
        }
    }
}
