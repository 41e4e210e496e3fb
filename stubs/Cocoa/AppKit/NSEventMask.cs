// Stands in for AppKit.NSEventMask (Xamarin.Mac): which kinds of event a monitor sees.
using System;

namespace AppKit
{
    [Flags]
    public enum NSEventMask : ulong
    {
        KeyDown = 1UL << 10,
    }
}
