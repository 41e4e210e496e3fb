// Stands in for AppKit.NSStoryboard (Xamarin.Mac). The storyboard file is not written: a controller asked
// for by identifier is made from the class [Register]ed under that name (its outlets are filled with
// fresh controls when its view loads, see NSViewController). The initial controller and the segues that
// a click on a control performs are named by the program's assembly metadata.
using System;
using System.Linq;
using System.Reflection;
using Foundation;

namespace AppKit
{
    public class NSStoryboard : NSObject
    {
        private const string InitialControllerKey = "MainStoryboardInitialController";
        private const string SegueKey = "MainStoryboardSegue";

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

        /// <summary>
        /// The destination of the segue named so from the source controller, made new, or null when the
        /// storyboard has no such segue. Each segue is an entry "MainStoryboardSegue" of the entry
        /// assembly's metadata: "Source SegueIdentifier Destination" ([Register] names of controllers).
        /// </summary>
        internal NSObject InstantiateSegueDestination(string source, string segueIdentifier)
        {
            var destination = Assembly.GetEntryAssembly()?.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Where(a => a.Key == SegueKey)
                .Select(a => a.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(words => words.Length == 3
                    && string.Equals(words[0], source, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(words[1], segueIdentifier, StringComparison.OrdinalIgnoreCase))?[2];
            return destination == null ? null : InstantiateControllerWithIdentifier(destination);
        }
    }
}
