// Stands in for Foundation.NSAppleEventDescriptor (Xamarin.Mac): an Apple event handed to its handler.
namespace Foundation
{
    public class NSAppleEventDescriptor : NSObject
    {
    }
}
