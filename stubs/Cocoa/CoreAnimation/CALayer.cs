// Stands in for CoreAnimation.CALayer (Xamarin.Mac): the backing layer of a view; headless it only
// keeps the look it is given.
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public double CornerRadius { get; set; }

        public bool MasksToBounds { get; set; }

        public double BorderWidth { get; set; }

        public CGColor BorderColor { get; set; }

        public CGColor BackgroundColor { get; set; }
    }
}
