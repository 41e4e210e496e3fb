namespace Alsaren.IUS.Common.Client.Enums
{
    /// <summary>
    /// The button a message box was closed with.
    /// </summary>
    public enum MessageBoxResult
    {
        Ok,
        Yes,
        No,
        Minimized
    }
}
