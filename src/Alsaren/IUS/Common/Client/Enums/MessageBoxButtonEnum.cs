namespace Alsaren.IUS.Common.Client.Enums
{
    /// <summary>
    /// The buttons a message box shows.
    /// </summary>
    public enum MessageBoxButtonEnum
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoMinimized
    }
}
