// Stands in for Foundation.AEEventClass (Xamarin.Mac): Apple event classes by their four-character code.
namespace Foundation
{
    public enum AEEventClass : uint
    {
        Core = 0x61657674, // 'aevt'
    }
}
