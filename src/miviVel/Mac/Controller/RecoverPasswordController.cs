/*
 * Password-recovery view controller whose only setup is giving the logo image a light-blue layer
 * background when the view loads.
 */
using System;
using AppKit;
using Foundation;

namespace miviVel.Mac.Controller
{
    public partial class RecoverPasswordController : NSViewController
    {
        public RecoverPasswordController (IntPtr handle) : base (handle)
        {
        }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// WantsLayer must be set first so that Layer exists to take the background color.
			LogoImage.WantsLayer = true;
			LogoImage.Layer.BackgroundColor = NSColor.FromRgb(122,196,254).CGColor;
		}

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}
			set
			{
				base.RepresentedObject = value;
			}
		}
	}
}
