// Stands in for AppKit.NSScrollView (Xamarin.Mac): a clip view holding the document view, and a
// vertical scroller.
using CoreGraphics;

namespace AppKit
{
    public class NSScrollView : NSView
    {
        public NSScrollView() : this(new CGRect())
        {
        }

        public NSScrollView(CGRect frameRect) : base(frameRect)
        {
            ContentView = new NSClipView();
            AddSubview(ContentView);
        }

        public NSClipView ContentView { get; }

        public NSView DocumentView
        {
            get => ContentView.Subviews.Length > 0 ? ContentView.Subviews[0] : null;
            set
            {
                DocumentView?.RemoveFromSuperview();
                if (value != null)
                {
                    ContentView.AddSubview(value);
                }
            }
        }

        public bool HasVerticalScroller { get; set; }

        public NSScroller VerticalScroller { get; } = new NSScroller();

        public bool AutomaticallyAdjustsContentInsets { get; set; }

        public NSBorderType BorderType { get; set; }

        /// <summary>
        /// Starts false in this stub. AppKit's NSScrollView draws its background by default.
        /// </summary>
        public bool DrawsBackground { get; set; }
    }
}
