using System;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// A button command shown as an image: Image names the picture, Description the command.
    /// </summary>
    public class ImageCommand : ButtonCommand
    {
        public string Image { get; }

        public ImageCommand(string image, Action<object> execute, string description)
            : base(execute, description)
        {
            Image = image;
        }
    }
}
