// Stands in for AppKit.NSApplication (Xamarin.Mac). Main runs the main loop: it makes the [Register]ed
// application delegate, opens the window of the main storyboard's initial controller, calls
// DidFinishLaunching, then takes lines from the terminal (see TerminalDriver). The initial controller is
// named by the program's assembly metadata "MainStoryboardInitialController" (the storyboard is not here).
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        public static NSApplication SharedApplication { get; private set; }

        /// <summary>
        /// The windows shown and not closed, hidden ones too, in the order they were first shown.
        /// </summary>
        internal List<NSWindow> Windows { get; } = new List<NSWindow>();

        internal NSApplicationDelegate Delegate { get; private set; }

        public static void Init()
        {
            SharedApplication = new NSApplication();
        }

        public static void Main(string[] args)
        {
            var loop = new MainLoop();
            loop.Post(_ => SharedApplication.FinishLaunching(), null);
            loop.RunUntil(() => false);
        }

        public void Terminate(NSObject sender)
        {
            Delegate?.WillTerminate(new NSNotification(this));
            Environment.Exit(0);
        }

        private void FinishLaunching()
        {
            var delegateType = RegisterAttribute.FindType((type, _) => typeof(NSApplicationDelegate).IsAssignableFrom(type));
            Delegate = delegateType == null ? null : (NSApplicationDelegate)Activator.CreateInstance(delegateType);
            var window = NSStoryboard.MainStoryboard.InstantiateInitialController() is NSViewController controller
                ? NSWindow.GetWindowWithContentViewController(controller)
                : null;
            Delegate?.DidFinishLaunching(new NSNotification(this));
            window?.MakeKeyAndOrderFront(this);
            TerminalDriver.Start();
        }
    }
}
