// Stands in for AppKit.NSStoryboard (Xamarin.Mac). The storyboard file is not written: a controller asked
// for by identifier is made from the class [Register]ed under that name (its outlets are filled with
// fresh controls when its view loads, see NSViewController).
using System;
using System.Linq;
using System.Reflection;
using Foundation;

namespace AppKit
{
    public class NSStoryboard : NSObject
    {
        private const string InitialControllerKey = "MainStoryboardInitialController";

        public static NSStoryboard MainStoryboard { get; } = new NSStoryboard();

        public NSObject InstantiateControllerWithIdentifier(string identifier)
        {
            var type = RegisterAttribute.FindType((_, attribute) => attribute.Name == identifier);
            if (type == null)
            {
                throw new ArgumentException($"No class is registered as '{identifier}'.", nameof(identifier));
            }
            return (NSObject)Activator.CreateInstance(type, IntPtr.Zero);
        }

        /// <summary>
        /// The controller named by the entry assembly's metadata, or null when it names none.
        /// </summary>
        internal NSObject InstantiateInitialController()
        {
            var identifier = Assembly.GetEntryAssembly()?.GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(a => a.Key == InitialControllerKey)?.Value;
            return identifier == null ? null : InstantiateControllerWithIdentifier(identifier);
        }
    }
}
