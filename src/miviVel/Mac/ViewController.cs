/*
 * View controller registered under the name ViewController so that AppKit can create it through
 * the handle constructor. Its overrides only pass through to the base class.
 */
using System;

using AppKit;
using Foundation;

namespace miviVel.Mac
{
	[Register ("ViewController")]
    public class ViewController : NSViewController
	{
        public ViewController(IntPtr handle) : base (handle)
		{
        }

		public override void ViewDidLoad ()
		{
            base.ViewDidLoad ();
			
		}

		public override NSObject RepresentedObject {
			get {
				return base.RepresentedObject;
			}
			set {
				base.RepresentedObject = value;
                
			}
		}

        void ReleaseDesignerOutlets()
        {
        }
    }
}
