using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Page of one course video, showing the video's own view model, so detail updates reach it.
    /// </summary>
    public class VideoDetailPageViewModel : BasePageViewModel, IVideoDetailPageViewModel
    {
        public VideoInfoViewModel Video { get; }

        public VideoDetailPageViewModel(VideoInfoViewModel video)
        {
            Video = video;
        }
    }
}
