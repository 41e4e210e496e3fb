// Stands in for AppKit.NSViewResizingMask (Xamarin.Mac): how a view resizes with its superview.
using System;

namespace AppKit
{
    [Flags]
    public enum NSViewResizingMask : ulong
    {
        WidthSizable = 2,
        HeightSizable = 16,
    }
}
