/*
 * Sets up the Mac application's delegate. At launch it registers itself as the handler for the
 * core Quit Apple Event, and that handler calls Terminate, so an Apple Event quit goes through
 * WillTerminate. WillTerminate logs off the login manager before the process exits. A reopen with
 * no visible window brings forward the main window, then the login window, or else opens the
 * splash window. Two menu actions open external web pages in the default browser.
 */
using System;
using System.Threading.Tasks;
using AppKit;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Foundation;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using miviVel.Mac.Helpers;
using ObjCRuntime;
using Alsaren.IUS.Common.Utilities;

namespace miviVel.Mac
{
    [Register ("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
	{
        public AppDelegate()
        {

        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            var manager = NSAppleEventManager.SharedAppleEventManager;
            // The selector string must match the Export name on HandleQuitEvent exactly, or the
            // Quit event is never delivered to it.
            manager.SetEventHandler(this, new Selector("handleQuitEvent:withReplyEvent:"), AEEventClass.Core, AEEventID.Quit);
        }

        public override bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows)
        {
            // When windows are already visible nothing is changed here, and returning true lets
            // AppKit carry out its normal reopen handling.
            if (!hasVisibleWindows)
            {
                if (MacHelper.MainWindow != null)
                {
                    MacHelper.MainWindow.MakeKeyAndOrderFront(this);
                }
                else if (MacHelper.LoginWindow != null)
                {
                    MacHelper.LoginWindow.MakeKeyAndOrderFront(this);
                }
                else
                {
                    // Neither window exists, for example after both were closed, so the app
                    // restarts its window flow from the splash window.
                    MacHelper.OpenWindow(WindowEnum.SplashWindow, this);
                }
            }
            return true;
        }

        [Export("open:")]
        private void OpenWebPage(NSObject sender)
        {
            // This is an exact, case-sensitive string match, so any other language value opens the
            // default page.
            if(TranslateHelper.CurrentLanguage =="Chinese")
            {
                NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("http://cn-site.example/"));
            }
            else
            {
                NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("http://product-site.example/"));
            }
        }

        /// <summary>
        /// Bound to the openDocument: action, so the menu item wired to that action opens the
        /// privacy policy page instead of a file dialog.
        /// </summary>
        [Export("openDocument:")]
        private void OpenPrivacyPolicy(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("http://pp.product-site.example/PrivacyPolicy.html"));
        }

        [Export("handleQuitEvent:withReplyEvent:")]
        private void HandleQuitEvent(NSAppleEventDescriptor descriptor, NSAppleEventDescriptor replyEvent)
        {
            // Terminate leads to WillTerminate, so a quit through this event also runs the
            // log-off.
            NSApplication.SharedApplication.Terminate(this);
        }

        /// <summary>
        /// Terminate exits the process when this returns, so the log-off is waited for here (off the
        /// main thread, on which its continuation would otherwise wait).
        /// </summary>
        public override void WillTerminate(NSNotification notification)
        {
            var loginManager = AppManager.Instance.GetManager<ILoginManager>();
            // If no login manager is registered, the conditional call yields a null task, and
            // waiting on it throws.
            Task.Run(() => loginManager?.LogOffAsync(false, false, false)).Wait();
        }

	}
}
