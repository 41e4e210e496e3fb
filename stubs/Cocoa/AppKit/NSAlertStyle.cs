// Stands in for AppKit.NSAlertStyle (Xamarin.Mac): how an alert presents itself.
namespace AppKit
{
    public enum NSAlertStyle
    {
        Warning,
        Informational,
        Critical
    }
}
