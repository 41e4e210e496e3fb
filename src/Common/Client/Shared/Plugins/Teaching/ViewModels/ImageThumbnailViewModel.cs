using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// One terminal image of the student in the image list.
    /// </summary>
    public class ImageThumbnailViewModel : ViewModel
    {
        public TeachingTerminalImageData ImageData { get; }

        public ImageThumbnailViewModel(TeachingTerminalImageData imageData)
        {
            ImageData = imageData;
        }
    }
}
