/*
 * Names the application windows, from the splash and login windows to report editing.
 */
namespace miviVel.Mac.Helpers
{
    public enum WindowEnum
    {
        SplashWindow,
        LoginWindow,
        MainWindow,
        DisplayWindow,
        ReportPreviewWindow,
        ReportEditWindow
    }
}
