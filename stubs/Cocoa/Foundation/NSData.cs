// Stands in for Foundation.NSData (Xamarin.Mac): a block of bytes.
namespace Foundation
{
    public class NSData : NSObject
    {
        private NSData(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; }

        public static NSData FromArray(byte[] buffer)
        {
            return new NSData((byte[])buffer.Clone());
        }
    }
}
