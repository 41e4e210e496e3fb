using System.Collections.Generic;
using Alsaren.IUS.Common.Utilities;
using AppKit;
using Foundation;

namespace miviVel.Mac.Helpers
{
    /// <summary>
    /// What the Mac windows share: opening a window of each kind from the main storyboard, the login
    /// and main windows once they are shown, and alerts in the current language.
    /// </summary>
    public static class MacHelper
    {
        /// <summary>
        /// What RunModal gives back for the first button of an alert.
        /// </summary>
        private const int FirstButtonReturn = 1000;

        /// <summary>
        /// The storyboard identifier of each kind of window: the [Register] name of its controller.
        /// </summary>
        private static readonly Dictionary<WindowEnum, string> _controllerIdentifiers = new Dictionary<WindowEnum, string>
        {
            { WindowEnum.SplashWindow, "SplashViewController" },
            { WindowEnum.LoginWindow, "LoginController" },
            { WindowEnum.MainWindow, "MainViewController" },
            { WindowEnum.DisplayWindow, "DisplayViewController" },
            { WindowEnum.ReportPreviewWindow, "ReportPreviewViewController" },
            { WindowEnum.ReportEditWindow, "ReportEditorViewController" }
        };

        public static NSWindow LoginWindow { get; private set; }

        public static NSWindow MainWindow { get; private set; }

        public static void SetLoginWindow(NSWindow window)
        {
            LoginWindow = window;
        }

        public static void SetMainWindow(NSWindow window)
        {
            MainWindow = window;
        }

        /// <summary>
        /// A new window of that kind, around a new controller from the main storyboard; not shown yet.
        /// </summary>
        public static NSWindowController GetWindowController(WindowEnum window, NSObject sender)
        {
            var controller = (NSViewController)NSStoryboard.MainStoryboard.InstantiateControllerWithIdentifier(_controllerIdentifiers[window]);
            return new NSWindowController(NSWindow.GetWindowWithContentViewController(controller));
        }

        public static void OpenWindow(WindowEnum window, NSObject sender)
        {
            GetWindowController(window, sender).ShowWindow(sender);
        }

        public static void AlertWithTranslate(string message)
        {
            var alert = new NSAlert { AlertStyle = NSAlertStyle.Informational, MessageText = TranslateHelper.Translate(message) };
            alert.RunModal();
        }

        public static void WarningWithTranslate(string message)
        {
            var alert = new NSAlert { AlertStyle = NSAlertStyle.Warning, MessageText = TranslateHelper.Translate(message) };
            alert.RunModal();
        }

        /// <summary>
        /// Asks the question with OK and Cancel; true when OK is pressed.
        /// </summary>
        public static bool Confirm(string message)
        {
            var alert = new NSAlert { AlertStyle = NSAlertStyle.Informational, MessageText = message };
            alert.AddButton(TranslateHelper.Translate("OK"));
            alert.AddButton(TranslateHelper.Translate("Cancel"));
            return alert.RunModal() == FirstButtonReturn;
        }
    }
}
