using Foundation;

namespace miviVel.Mac.Controller
{
	[Register("SplashViewController")]
	partial class SplashViewController
	{
		void ReleaseDesignerOutlets()
		{
		}
	}
}
