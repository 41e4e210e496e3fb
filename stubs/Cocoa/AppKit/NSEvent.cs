// Stands in for AppKit.NSEvent (Xamarin.Mac): a key event. Local monitors see every key-down event the
// terminal driver's "key" line sends, in the order they were added, until removed; one returning null stops it.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public class NSEvent : NSObject
    {
        private static readonly List<(NSObject Token, NSEventMask Mask, Func<NSEvent, NSEvent> Handler)> _monitors =
            new List<(NSObject, NSEventMask, Func<NSEvent, NSEvent>)>();

        private NSEvent(ushort keyCode)
        {
            KeyCode = keyCode;
        }

        public ushort KeyCode { get; }

        public static NSObject AddLocalMonitorForEventsMatchingMask(NSEventMask mask, Func<NSEvent, NSEvent> handler)
        {
            var token = new NSObject();
            _monitors.Add((token, mask, handler));
            return token;
        }

        public static void RemoveMonitor(NSObject eventMonitor)
        {
            _monitors.RemoveAll(monitor => monitor.Token == eventMonitor);
        }

        internal static void KeyDown(ushort keyCode)
        {
            NSEvent keyEvent = new NSEvent(keyCode);
            foreach (var monitor in _monitors.ToArray())
            {
                if (keyEvent == null)
                {
                    return;
                }
                if ((monitor.Mask & NSEventMask.KeyDown) != 0)
                {
                    keyEvent = monitor.Handler(keyEvent);
                }
            }
        }
    }
}
