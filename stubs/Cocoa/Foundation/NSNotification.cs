// Stands in for Foundation.NSNotification (Xamarin.Mac): what a notification or a delegate call is about.
namespace Foundation
{
    public class NSNotification : NSObject
    {
        internal NSNotification(NSObject obj)
        {
            Object = obj;
        }

        public NSObject Object { get; }
    }
}
