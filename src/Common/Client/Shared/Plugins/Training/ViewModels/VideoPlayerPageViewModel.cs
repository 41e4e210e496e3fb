using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Page that plays a course video from its Url; the player is the platform's.
    /// </summary>
    public class VideoPlayerPageViewModel : BasePageViewModel, IVideoPlayerPageViewModel
    {
        public string Url { get; set; }

        public string Title { get; set; }

        public byte[] PosterBytes { get; set; }
    }
}
