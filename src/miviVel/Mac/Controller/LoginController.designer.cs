using Foundation;

namespace miviVel.Mac.Controller
{
	[Register ("LoginController")]
	partial class LoginController
	{
		[Outlet]
		AppKit.NSTextField AccountNameText { get; set; }

		[Outlet]
		AppKit.NSButton CB_AutoLogin { get; set; }

		[Outlet]
		AppKit.NSButton CB_RemeberPassword { get; set; }

		[Outlet]
		AppKit.NSTextField HintLabel { get; set; }

		[Outlet]
		AppKit.NSButton LoginButton { get; set; }

		[Outlet]
		AppKit.NSSecureTextField PasswordText { get; set; }

		[Outlet]
		AppKit.NSButton ServerButton { get; set; }

		[Action ("LoginButtonOnClick:")]
		partial void LoginButtonOnClick (AppKit.NSButton sender);

		[Action ("OnAutoLoginClick:")]
		partial void OnAutoLoginClick (AppKit.NSButton sender);

		[Action ("OnRemeberPasswordClick:")]
		partial void OnRemeberPasswordClick (AppKit.NSButton sender);

		void ReleaseDesignerOutlets ()
		{
			if (AccountNameText != null) {
				AccountNameText.Dispose ();
				AccountNameText = null;
			}

			if (CB_AutoLogin != null) {
				CB_AutoLogin.Dispose ();
				CB_AutoLogin = null;
			}

			if (CB_RemeberPassword != null) {
				CB_RemeberPassword.Dispose ();
				CB_RemeberPassword = null;
			}

			if (HintLabel != null) {
				HintLabel.Dispose ();
				HintLabel = null;
			}

			if (LoginButton != null) {
				LoginButton.Dispose ();
				LoginButton = null;
			}

			if (PasswordText != null) {
				PasswordText.Dispose ();
				PasswordText = null;
			}

			if (ServerButton != null) {
				ServerButton.Dispose ();
				ServerButton = null;
			}
		}
	}
}
