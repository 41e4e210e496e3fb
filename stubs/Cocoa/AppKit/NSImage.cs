// Stands in for AppKit.NSImage (Xamarin.Mac): an image kept as its encoded bytes; headless nothing decodes
// or draws it. A named image comes from the app's asset catalog, which is not here, so it has no bytes.
using Foundation;

namespace AppKit
{
    public class NSImage : NSObject
    {
        private NSImage(string name, byte[] bytes)
        {
            Name = name;
            Bytes = bytes;
        }

        public NSImage(NSData data) : this(null, data.Bytes)
        {
        }

        internal string Name { get; }

        internal byte[] Bytes { get; }

        public static NSImage ImageNamed(string name)
        {
            return new NSImage(name, new byte[0]);
        }

        public NSObject Copy()
        {
            return new NSImage(Name, Bytes);
        }
    }
}
