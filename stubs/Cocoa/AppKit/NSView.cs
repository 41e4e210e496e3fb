// Stands in for AppKit.NSView (Xamarin.Mac): a headless view in a tree of views; its window is the one
// its topmost view is the content of.
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSView : NSObject
    {
        private readonly List<NSView> _subviews = new List<NSView>();
        private NSWindow _window;
        private CGPoint _boundsOrigin;

        public NSView()
        {
        }

        public NSView(CGRect frameRect)
        {
            Frame = frameRect;
        }

        public static NSString BoundsChangedNotification { get; } = new NSString("NSViewBoundsDidChangeNotification");

        public CGRect Frame { get; set; }

        public CGRect Bounds => new CGRect(_boundsOrigin.X, _boundsOrigin.Y, Frame.Width, Frame.Height);

        public string Identifier { get; set; }

        public bool Hidden { get; set; }

        public NSViewResizingMask AutoresizingMask { get; set; }

        /// <summary>
        /// Setting it gives the view a layer, as AppKit does.
        /// </summary>
        public bool WantsLayer
        {
            get => Layer != null;
            set
            {
                if (value && Layer == null)
                {
                    Layer = new CALayer();
                }
            }
        }

        public CALayer Layer { get; private set; }

        public NSView[] Subviews => _subviews.ToArray();

        public NSView Superview { get; private set; }

        public NSWindow Window
        {
            get => _window ?? Superview?.Window;
            internal set => _window = value;
        }

        public NSScrollView EnclosingScrollView
        {
            get
            {
                for (var view = Superview; view != null; view = view.Superview)
                {
                    if (view is NSScrollView scrollView)
                    {
                        return scrollView;
                    }
                }
                return null;
            }
        }

        public void AddSubview(NSView aView)
        {
            aView.RemoveFromSuperview();
            _subviews.Add(aView);
            aView.Superview = this;
        }

        /// <summary>
        /// A click on the view (the driver's "act W mouseDown: C"); a plain view takes no notice.
        /// </summary>
        [Export("mouseDown:")]
        public virtual void MouseDown(NSEvent theEvent)
        {
        }

        public void SetFrameSize(CGSize newSize)
        {
            Frame = new CGRect(Frame.X, Frame.Y, newSize.Width, newSize.Height);
        }

        internal void RemoveFromSuperview()
        {
            Superview?._subviews.Remove(this);
            Superview = null;
        }

        /// <summary>
        /// Moves the bounds origin; true when it changed.
        /// </summary>
        internal bool SetBoundsOrigin(CGPoint origin)
        {
            if (origin.X == _boundsOrigin.X && origin.Y == _boundsOrigin.Y)
            {
                return false;
            }
            _boundsOrigin = origin;
            return true;
        }
    }
}
