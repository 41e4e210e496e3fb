using Foundation;

namespace miviVel.Mac.Controller
{
    [Register("ReportPreviewViewController")]
    partial class ReportPreviewViewController
    {
        [Outlet]
        WebKit.WKWebView WebBrowser { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (WebBrowser != null)
            {
                WebBrowser.Dispose();
                WebBrowser = null;
            }
        }
    }
}
