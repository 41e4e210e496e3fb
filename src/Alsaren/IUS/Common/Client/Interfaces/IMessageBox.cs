using Alsaren.IUS.Common.Client.Enums;

namespace Alsaren.IUS.Common.Client.Interfaces
{
    /// <summary>
    /// A message box of the platform, made by the creator the platform registers with the UI
    /// manager.
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>
        /// Shows the box and returns the button it was closed with.
        /// </summary>
        MessageBoxResult ShowDialog();
    }
}
