// Stands in for ObjCRuntime.Class (Xamarin.Mac): an Objective-C class; the Mac files only import it.
namespace ObjCRuntime
{
    public class Class
    {
    }
}
