// Stands in for Foundation.NSAppleEventManager (Xamarin.Mac): handlers registered per event class and
// id; the terminal driver's "quit" line sends the core Quit event through them.
using System.Collections.Generic;
using ObjCRuntime;

namespace Foundation
{
    public class NSAppleEventManager : NSObject
    {
        private readonly Dictionary<(AEEventClass, AEEventID), (NSObject Handler, Selector Selector)> _handlers =
            new Dictionary<(AEEventClass, AEEventID), (NSObject, Selector)>();

        public static NSAppleEventManager SharedAppleEventManager { get; } = new NSAppleEventManager();

        public void SetEventHandler(NSObject handler, Selector handleEventSelector, AEEventClass eventClass, AEEventID eventID)
        {
            _handlers[(eventClass, eventID)] = (handler, handleEventSelector);
        }

        /// <summary>
        /// Sends the event to its handler; false when none is registered.
        /// </summary>
        internal bool Dispatch(AEEventClass eventClass, AEEventID eventID)
        {
            if (!_handlers.TryGetValue((eventClass, eventID), out var entry))
            {
                return false;
            }
            return entry.Selector.Send(entry.Handler, new NSAppleEventDescriptor(), new NSAppleEventDescriptor());
        }
    }
}
