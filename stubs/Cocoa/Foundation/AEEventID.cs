// Stands in for Foundation.AEEventID (Xamarin.Mac): Apple event ids by their four-character code.
namespace Foundation
{
    public enum AEEventID : uint
    {
        Quit = 0x71756974, // 'quit'
    }
}
