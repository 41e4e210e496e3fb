using Foundation;

namespace miviVel.Mac.Controller
{
    [Register("DisplayViewController")]
    partial class DisplayViewController
    {
        [Outlet]
        AppKit.NSImageView ImageView { get; set; }

        [Outlet]
        AppKit.NSTextField IndexCountTextField { get; set; }

        [Outlet]
        AppKit.NSImageView LoadingImage { get; set; }

        [Outlet]
        AppKit.NSButton NextButton { get; set; }

        [Outlet]
        AppKit.NSButton PlayButton { get; set; }

        [Outlet]
        AppKit.NSButton PrevButton { get; set; }

        [Outlet]
        AppKit.NSButton QHButton { get; set; }

        [Outlet]
        AppKit.NSButton QLButton { get; set; }

        [Outlet]
        AppKit.NSSlider TimeBar { get; set; }

        [Outlet]
        AppKit.NSTextField TimerTextField { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (ImageView != null)
            {
                ImageView.Dispose();
                ImageView = null;
            }

            if (IndexCountTextField != null)
            {
                IndexCountTextField.Dispose();
                IndexCountTextField = null;
            }

            if (NextButton != null)
            {
                NextButton.Dispose();
                NextButton = null;
            }

            if (PlayButton != null)
            {
                PlayButton.Dispose();
                PlayButton = null;
            }

            if (PrevButton != null)
            {
                PrevButton.Dispose();
                PrevButton = null;
            }

            if (QHButton != null)
            {
                QHButton.Dispose();
                QHButton = null;
            }

            if (QLButton != null)
            {
                QLButton.Dispose();
                QLButton = null;
            }

            if (TimeBar != null)
            {
                TimeBar.Dispose();
                TimeBar = null;
            }

            if (TimerTextField != null)
            {
                TimerTextField.Dispose();
                TimerTextField = null;
            }

            if (LoadingImage != null)
            {
                LoadingImage.Dispose();
                LoadingImage = null;
            }
        }
    }
}
