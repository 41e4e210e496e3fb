// Stands in for Foundation.NSNotificationCenter (Xamarin.Mac): observers added by name and sender get
// their selector sent when such a notification is posted.
using System.Collections.Generic;
using ObjCRuntime;

namespace Foundation
{
    public class NSNotificationCenter : NSObject
    {
        private readonly List<(NSObject Observer, Selector Selector, NSString Name, NSObject Object)> _observers =
            new List<(NSObject, Selector, NSString, NSObject)>();

        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public void AddObserver(NSObject observer, Selector aSelector, NSString aName, NSObject anObject)
        {
            _observers.Add((observer, aSelector, aName, anObject));
        }

        /// <summary>
        /// Sends the notification to every observer of this name (or of every name) and of this sender
        /// (or of every sender).
        /// </summary>
        internal void Post(NSString name, NSObject obj)
        {
            var notification = new NSNotification(obj);
            foreach (var entry in _observers.ToArray())
            {
                if ((entry.Name == null || entry.Name.Equals(name)) && (entry.Object == null || entry.Object == obj))
                {
                    entry.Selector.Send(entry.Observer, notification);
                }
            }
        }
    }
}
