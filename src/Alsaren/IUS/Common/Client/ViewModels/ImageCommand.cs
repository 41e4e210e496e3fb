using System;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A button command shown as an image; Description names the command.
    /// </summary>
    public class ImageCommand : ButtonCommand
    {
        public ImageCommand(string image, Action<object> execute, string description)
            : base(execute, description)
        {
        }
    }
}
