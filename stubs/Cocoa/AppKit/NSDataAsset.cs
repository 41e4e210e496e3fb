// Stands in for AppKit.NSDataAsset (Xamarin.Mac): data from the app's asset catalog. The catalog is not
// part of this program, so an asset is its name with empty data; headless nothing shows it.
using Foundation;

namespace AppKit
{
    public class NSDataAsset : NSObject
    {
        public NSDataAsset(string name)
        {
            Data = NSData.FromArray(new byte[0]);
        }

        public NSData Data { get; }
    }
}
