using Foundation;

namespace miviVel.Mac.Controller
{
	[Register ("RecoverPasswordController")]
	partial class RecoverPasswordController
	{
		[Outlet]
		AppKit.NSImageView LogoImage { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (LogoImage != null) {
				LogoImage.Dispose ();
				LogoImage = null;
			}
		}
	}
}
