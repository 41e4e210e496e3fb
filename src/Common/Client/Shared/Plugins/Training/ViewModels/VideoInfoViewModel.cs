/*
 * Presents one locally stored video as a bindable item. Most properties read and write straight
 * through to the wrapped LocalVideo, and their setters raise change notifications. The constructor
 * subscribes to history video detail updates. OnVideoDetailUpdated applies the items for this
 * video's Id through those same setters. Two commands open either a player page filled with
 * current values or a detail page given this instance. DoDispose detaches the handler; until it
 * runs, the event source keeps this instance reachable.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    using System;
    using miviVel.Common.Client.Shared.Common.Utilities;
    using miviVel.Common.Client.Shared.Managers;
    using miviVel.Common.Client.Shared.Managers.Interfaces;
    using miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
    using miviVel.Common.Client.Shared.Managers.Interfaces.Page;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
    using Alsaren.miviVel.Protocol.Infrastructures;

    public class VideoInfoViewModel : AbstractTraningViewModel
    {
        private readonly ITrainingManager _trainingManager;
        private readonly IUIManager _uiManager;
     
        /// <summary>
        /// CreateTime and StarTime both map to Video.CreateTime, so setting StarTime also changes
        /// CreateTime; neither one raises a notification.
        /// </summary>
        public override DateTime CreateTime => Video.CreateTime;

        public override DateTime StarTime
        {
            get => Video.CreateTime;
            set => Video.CreateTime = value;
        }

        /// <summary>
        /// Name and Title share Video.Title, but each setter notifies only its own property, so a
        /// change made through Name is not announced for Title.
        /// </summary>
        public override string Name
        {
            get => Video.Title;
            set
            {
                Video.Title = value;
                OnPropertyChanged(()=>Name);
            }
        }

        public override int Duration
        {
            get => Video.Duration;
            set
            {
                Video.Duration = value;
                OnPropertyChanged(()=>Duration);
            }
        }

        /// <summary>
        /// Incoming update events are compared against this value to decide whether they belong to
        /// this video.
        /// </summary>
        public override string Id => Video.Id;

        public string Title
        {
            get => Video.Title;
            set
            {
                Video.Title = value;
                OnPropertyChanged(()=>Title);
            }
        }

        public string Url
        {
            get => Video.Url;
            set
            {
                Video.Url = value;
                OnPropertyChanged(()=>Url);
            }
        }

        public VideoImportance Importance
        {
            get => Video.Importance;
            set
            {
                Video.Importance = value;
                OnPropertyChanged(()=>Importance);
            }
        }

        public int Size
        {
            get => Video.Size;
            set
            {
                Video.Size = value;
                OnPropertyChanged(()=>Size);
            }
        }

        public VideoPermissions Permissions
        {
            get => Video.Permissions;
            set
            {
                Video.Permissions = value;
                OnPropertyChanged(()=>Permissions);
            }
        }

        public LocalVideo Video { get; }

        public ButtonCommand DetailCommand { get; }

        public ButtonCommand PlayCommand { get; }

        public VideoInfoViewModel(LocalVideo localVideo)
        {
            _trainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            Video = localVideo;
            DetailCommand = new ButtonCommand(this.GotoVideoDetailInfoPage, "GotoVideoDetailInfoPage");
            PlayCommand = new ButtonCommand(this.PlayVideo, "PlayVideo");

            // This subscription must be balanced by the removal in DoDispose.
            this._trainingManager.HistoryVideo.VideoDetailUpdated += OnVideoDetailUpdated;

            Description = localVideo.Description;
            // The poster is looked up by its token; unlike the PosterToken update, no default
            // poster is substituted here if the lookup yields null.
            PosterBytes = _trainingManager.HistoryVideo.GetLocalVideoPoster(localVideo.PosterToken);
        }

        /// <summary>
        /// Async void command handler; like GotoVideoDetailInfoPage, a failure in ShowPageAsync is
        /// logged here.
        /// </summary>
        private async void PlayVideo(object obj)
        {
            try
            {
                // The page is filled with the values current when the command runs, so later
                // reassignments of these properties do not change what the page holds.
                var page = new VideoPlayerPageViewModel
                {
                    Url = Video.Url,
                    Description = Video.Description,
                    Title = Video.Title,
                    PosterBytes = PosterBytes
                };
                await _uiManager.ShowPageAsync<IVideoPlayerPageViewModel>(page);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play video ex :{ex}");
            }
        }

        private async void GotoVideoDetailInfoPage(object obj)
        {
            try
            {
                // Unlike the player page, the detail page receives this instance itself rather
                // than copied values.
                var page = new VideoDetailPageViewModel(this);

                await _uiManager.ShowPageAsync<IVideoDetailPageViewModel>(page);

            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Goto video detail info page ex :{ex}");
            }
        }

        private void OnVideoDetailUpdated(object sender, VideoDetailUpdateArgs e)
        {
            // Updates for other videos are ignored. One event may carry several items, which are
            // applied in order, so when two items share a type the later one wins. Item types not
            // listed below are skipped.
            if (e.VideoId == Video.Id)
            {
                foreach (var videoDetailItem in e.Items)
                {
                    switch (videoDetailItem.VideoDetailItemType)
                    {
                        case VideoDetailItemType.PosterByte:
                            this.PosterBytes = videoDetailItem.GetValue<byte[]>();
                            break;
                        case VideoDetailItemType.Description:
                            // The inherited Description is assigned and then announced explicitly,
                            // unlike the cases below, whose setters in this class notify on their
                            // own.
                            Description = videoDetailItem.GetValue<string>();
                            OnPropertyChanged(()=>Description);
                            break;
                        case VideoDetailItemType.Title:
                            // This is written through Name, so only Name is notified, even though
                            // Title reads the same value.
                            Name = videoDetailItem.GetValue<string>();
                            break;
                        case VideoDetailItemType.Duration:
                            Duration = videoDetailItem.GetValue<int>();
                            break;
                        case VideoDetailItemType.Importance:
                            Importance = videoDetailItem.GetValue<VideoImportance>();
                            break;
                        case VideoDetailItemType.Url:
                            Url = videoDetailItem.GetValue<string>();
                            break;
                        case VideoDetailItemType.Size:
                            Size = videoDetailItem.GetValue<int>();
                            break;
                        case VideoDetailItemType.Permissions:
                            Permissions = videoDetailItem.GetValue<VideoPermissions>();
                            break;
                        case VideoDetailItemType.PosterToken:
                            // The token is stored before the lookup so that the poster matches the
                            // new token. For example, a token with no local poster yields null,
                            // and the default course poster is used instead.
                            Video.PosterToken = videoDetailItem.GetValue<string>();
                            var posterByte = _trainingManager.HistoryVideo.GetLocalVideoPoster(Video.PosterToken);
                            PosterBytes = posterByte ?? LoadImageHelper.LoadDefaultCoursePoster();

                            break;
                    }
                }
            }
        }

        protected override void DoDispose()
        {
            // The handler is removed before base disposal runs.
            if (_trainingManager != null)
            {
                _trainingManager.HistoryVideo.VideoDetailUpdated -= OnVideoDetailUpdated;
            }

            base.DoDispose();
        }
    }
}
