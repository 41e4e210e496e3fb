/*
 * Builds an NSImage by wrapping the wrapped image object's ImageData bytes in NSData.
 */
using AppKit;
using Alsaren.miviVel.Common.Vid2;
using Foundation;

namespace miviVel.Mac.MacControls
{
    class AlsarenNSImage:NSImage
    {
        public AlsarenNSImage(AlsarenImage alsarenImage):base(NSData.FromArray(alsarenImage.ImageData))
        {
            
        }
    }
}
