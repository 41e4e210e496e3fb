/*
 * Shows the images of one exam record in sequence, with manual stepping, slider scrubbing, timed
 * playback for movie records and a high or low quality switch. A record change or the view
 * appearing runs InitStyle to reset the controls on the main dispatcher. InitData then loads on a
 * background task: it syncs a per-account disk cache, opens a display channel, decodes every image
 * into _images, works out the frame rate and total time, and shows the first frame. The button
 * handlers, the playback loop and the quality reload all share _images and _imageIndex. _imgLock
 * guards the list swaps and the indexed steps, while _playState and _playRun decide when a
 * playback loop stops.
 */
using AppKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace miviVel.Mac.Controller
{
    public partial class DisplayViewController : NSViewController
    {
        /// <summary>
        /// All five managers are resolved once from the AppManager singleton in the constructor and
        /// never reassigned.
        /// </summary>
        private readonly ILocalDataManager _localDataManager;
        private readonly IvCloudClientManager _cloudClientManager;
        private readonly ISystemManager _systemManager;
        private readonly Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.IPlatformManager _platformManager;
        private readonly IExamDataManager _examDataManager;

        /// <summary>
        /// Zero-based position in _images of the image on screen; after playback runs to the end it
        /// equals the image count.
        /// </summary>
        private int _imageIndex;
        /// <summary>
        /// Frames per second used to derive _totalTime; stays at 10 when the probe reports no
        /// positive rate.
        /// </summary>
        private double _frameRate;
        /// <summary>
        /// Length of the whole sequence in seconds, image count divided by frame rate; 50 images at
        /// 10 fps give 5.0.
        /// </summary>
        private double _totalTime;
        private List<AlsarenImage> _images;
        private ExamData _examData;
        /// <summary>
        /// Set only after the first ViewDidAppear finishes loading; until then
        /// OnSelectExamRecordChanged stores the record without loading it.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// True while a playback loop should keep advancing; pausing, moving the slider, a new
        /// record or the loop ending clears it.
        /// </summary>
        private bool _playState;
        /// <summary>
        /// Quality last picked with the QH/QL buttons; ChangeImageQuality loads with it and
        /// GetImageQuality falls back to it.
        /// </summary>
        private ImageQuality _imageQuality;
        private object _imgLock = new object();
        /// <summary>
        /// Playback generation counter: each PlayVideo call increments it, so an older loop sees a
        /// mismatch and exits without touching the controls.
        /// </summary>
        private int _playRun;

        public DisplayViewController(IntPtr handle) : base(handle)
        {
            _images = new List<AlsarenImage>();
            _frameRate = 10.0;
            _imageIndex = 0;
            _totalTime = 0.0;
            _isInit = false;
            _imageQuality = ImageQuality.Low;
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _platformManager = AppManager.Instance.GetManager<Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.IPlatformManager>();
            _examDataManager = AppManager.Instance.GetManager<IExamDataManager>();
        }

        /// <summary>
        /// InitStyle reads _examData.IsMovie, so OnSelectExamRecordChanged must have supplied a
        /// record before the view appears. _isInit is set only after the awaited load completes.
        /// </summary>
        public override async void ViewDidAppear()
        {
            base.ViewDidAppear();
            InitStyle(_examData);
            await InitData(_examData);
            _isInit = true;
            _playState = false;
        }

        /// <summary>
        /// Resets the loaded state to the constructor defaults; _examData is kept, so the same
        /// record is loaded again when the view reappears.
        /// </summary>
        public override void ViewDidDisappear()
        {
            _images = new List<AlsarenImage>();
            _frameRate = 10.0;
            _imageIndex = 0;
            _totalTime = 0.0;
            _isInit = false;
            _playState = false;
            _imageQuality = ImageQuality.Low;

            base.ViewDidDisappear();
        }

        /// <summary>
        /// Stores the record and restyles at once. The images are loaded here only once the view is
        /// initialised; otherwise ViewDidAppear loads this stored record.
        /// </summary>
        public async Task OnSelectExamRecordChanged(ExamData examData)
        {
            _frameRate = 10.0;
            _totalTime = 0.0;
            _examData = examData;
            InitStyle(examData);
            _playState = false;


            if (_isInit)
                await InitData(examData);
        }

        /// <summary>
        /// Runs on the main dispatcher. It disables Prev, highlights Low, and shows the slider,
        /// play button and timer only for movie records.
        /// </summary>
        private void InitStyle(ExamData examData)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                PrevButton.Enabled = false;
                NextButton.Enabled = true;
                ImageView.WantsLayer = true;
                ImageView.Layer.BackgroundColor = NSColor.Black.CGColor;
                ImageView.ImageScaling = NSImageScale.ProportionallyUpOrDown;
                QHButton.WantsLayer = true;
                QHButton.Layer.BackgroundColor = NSColor.Clear.CGColor;
                QHButton.Title = TranslateHelper.Translate("High");
                QLButton.WantsLayer = true;
                QLButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
                QLButton.Title = TranslateHelper.Translate("Low");
                _imageQuality = ImageQuality.Low;



                if (examData.IsMovie)
                {
                    TimeBar.DoubleValue = 0;
                    TimeBar.Hidden = false;
                    PlayButton.Hidden = false;
                    TimerTextField.Hidden = false;
                }
                else
                {
                    TimeBar.Hidden = true;
                    PlayButton.Hidden = true;
                    TimerTextField.Hidden = true;
                }

                LoadingImage.Image = new NSImage(new NSDataAsset("loading").Data);
            });
        }

        /// <summary>
        /// The whole load runs on the thread pool, and every control change is marshalled to the
        /// main dispatcher. Because the final step sits after the catch, the loading indicator is
        /// hidden whether the load succeeded, failed or found no images.
        /// </summary>
        private async Task InitData(ExamData examData)
        {
            await Task.Run(() =>
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    LoadingImage.Hidden = false;
                });

                try
                {
                    _images = new List<AlsarenImage>();
                    // A system parameter, when present, overrides the quality chosen by the
                    // buttons.
                    ImageQuality imageQuality = GetImageQuality();
                    // The cache is kept per account under the miviVel folder, so different accounts
                    // never share cached images.
                    var displayCachePath = Path.Combine(_platformManager.MiviVelFolder, _localDataManager.AccountId, "DisplayCache");
                    // The cache for this record is synced before the channel is created over the
                    // same folder.
                    _examDataManager.SyncExamDataCache(examData.ExamRecordId, displayCachePath);
                    using (var displayChannel = _cloudClientManager.Remedical.CreateDisplayChannel(examData, imageQuality, displayCachePath))
                    {
                        if (displayChannel != null && displayChannel.ImageCount > 0)
                        {
                            // Images are fetched one by one in index order, and the task does not
                            // finish until every image is downloaded and decoded.
                            for (var i = 0; i < displayChannel.ImageCount; i++)
                            {
                                displayChannel.DownloadImageData(i, false);
                                var image = AlsarenImage.FromBytes(displayChannel.GetImageData(i));
                                _images.Add(image);
                            }

                            if (_images.Count > 0)
                            {
                                // A positive probe rate is truncated for _frameRate, but the exact
                                // rate is used for _totalTime. With 25 images at 12.5 fps,
                                // _frameRate becomes 12 and _totalTime 2.0 s; with no rate, the
                                // default of 10 gives 2.5 s.
                                if (displayChannel.AlsarenProbe.FrameRate > 0)
                                {
                                    _frameRate = (int)displayChannel.AlsarenProbe.FrameRate;
                                    _totalTime = _images.Count / displayChannel.AlsarenProbe.FrameRate;
                                }
                                else
                                    _totalTime = _images.Count / _frameRate;

                                _platformManager.MainDispatcher.Invoke(() =>
                                {
                                    if(_images.Count < 2)
                                    {
                                        NextButton.Enabled = false;
                                    }
                                    // The index and image are set under the lock so that a step
                                    // handler cannot read the list between the reset and the first
                                    // draw.
                                    lock (_imgLock)
                                    {
                                        _imageIndex = 0;
                                        ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[0]);
                                        RefreshIndexCount();
                                    }

                                    TimerTextField.StringValue = $"0.0s : {_totalTime.ToString("0.0")}s";
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"OnSelectExamRecordChanged failed examData:{examData.Id} failed: {ex}");
                }

                _platformManager.MainDispatcher.Invoke(() =>
                {
                    LoadingImage.Hidden = true;
                });
            });
        }

        /// <summary>
        /// Must run on the main thread because it touches controls. Prev is enabled past the first
        /// image and Next while another image follows; the label is one-based, so index 0 of 12
        /// reads "1 / 12".
        /// </summary>
        private void RefreshIndexCount()
        {
            if (_imageIndex > 0)
                PrevButton.Enabled = true;
            else
                PrevButton.Enabled = false;

            if (_imageIndex + 1 < _images.Count)
                NextButton.Enabled = true;
            else
                NextButton.Enabled = false;

            IndexCountTextField.StringValue = $"{(_imageIndex + 1)} / {_images.Count}";
        }

        /// <summary>
        /// A parameter value of "Quality" maps to High and any other value to Low; without the
        /// parameter, the button choice is returned unchanged.
        /// </summary>
        private ImageQuality GetImageQuality()
        {
            ImageQuality quality = _imageQuality;
            var imageQuality = _systemManager.GetParameter<EnumStringParameter>("ImageProcessingPriorType");
            if (imageQuality != null)
            {
                quality = imageQuality.Value == "Quality" ? ImageQuality.High : ImageQuality.Low;
            }
            return quality;
        }

        /// <summary>
        /// Reloads the current record at _imageQuality into a separate list and swaps it in under
        /// the lock, so step handlers never see a half-filled list. _imageIndex, _frameRate and
        /// _totalTime are kept. Errors are logged and the old images stay on screen.
        /// </summary>
        private async Task ChangeImageQuality()
        {
            await Task.Run(() =>
            {
                try
                {
                var displayCachePath = Path.Combine(_platformManager.MiviVelFolder, _localDataManager.AccountId, "DisplayCache");
                using (var displayChannel = _cloudClientManager.Remedical.CreateDisplayChannel(_examData, _imageQuality, displayCachePath))
                {
                    if (displayChannel != null && displayChannel.ImageCount > 0)
                    {
                        var images = new List<AlsarenImage>();
                        for (var i = 0; i < displayChannel.ImageCount; i++)
                        {
                            displayChannel.DownloadImageData(i, true);
                            var image = AlsarenImage.FromBytes(displayChannel.GetImageData(i));
                            images.Add(image);
                        }
                        lock (_imgLock)
                            _images = images;

                        // If the new list is shorter than the current index, the image on screen
                        // is left unchanged.
                        if(_images.Count > _imageIndex)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                lock (_imgLock)
                                    ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[_imageIndex]);
                            });
                        }
                    }
                }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"ChangeImageQuality failed examData:{_examData?.Id} failed: {ex}");
                }
            });
        }

        /// <summary>
        /// timeLength is the total playback time in milliseconds. The quality buttons are disabled
        /// here and re-enabled by a pause, a slider move or the loop ending.
        /// </summary>
        private void PlayVideo(double timeLength)
        {
            if (_images.Count < 1)
                return;

            QHButton.Enabled = false;
            QLButton.Enabled = false;

            // The generation number is captured before the task starts, so the task can later tell
            // whether a newer play press has replaced it.
            var run = ++_playRun;
            Task.Run(() =>
            {
                // The per-frame delay in ms is the truncated total divided by the count with
                // integer division: 5000 ms over 50 images gives 100 ms, and fewer milliseconds
                // than images gives 0.
                int invokeTime = (int)Math.Floor(timeLength) / _images.Count;
                // The count is snapshotted, so the loop bound does not follow a list swapped in
                // during playback.
                double imageCount = _images.Count;
                while (_imageIndex < imageCount)
                {
                    if (!_playState)
                        break;

                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[_imageIndex]);
                        // The slider and timer show the frame's end position: frame index 4 of 50
                        // gives 0.1, and with a 5 s total the timer reads 0.5 s.
                        TimeBar.DoubleValue = (_imageIndex + 1) / imageCount;
                        RefreshIndexCount();

                        double currentTime = (_imageIndex + 1) / (double)_images.Count * _totalTime;
                        TimerTextField.StringValue = $"{currentTime.ToString("0.0")}s : {_totalTime.ToString("0.0")}s";
                    });

                    Thread.Sleep(invokeTime);

                    // Checked again after the sleep, so a pause or a newer run that happens during
                    // the wait stops the loop before the index advances.
                    if (!_playState || run != _playRun)
                        break;

                    _imageIndex++;
                }

                // A superseded loop leaves the play button and quality buttons to the newer run.
                if (run != _playRun)
                    return;

                _platformManager.MainDispatcher.Invoke(() =>
                {
                    PlayButton.Title = "▶";
                    QHButton.Enabled = true;
                    QLButton.Enabled = true;
                });
                // After a natural end _imageIndex equals the count, so the next play press rewinds
                // to the first image.
                _playState = false;
            });
        }

        /// <summary>
        /// An index plus 2 above the count means the last image is already shown. With 5 images at
        /// index 3 the view advances to index 4, and then 6 &gt; 5 disables Next.
        /// </summary>
        [Action("OnNextButtonClick:")]
        private void OnNextButtonClick(NSButton sender)
        {
            // 防止切换录像时操作报错
            lock (_imgLock)
            {
                if (_imageIndex + 2 > _images.Count)
                    return;

                ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[++_imageIndex]);

                if (_imageIndex + 2 > _images.Count)
                    NextButton.Enabled = false;
                RefreshIndexCount();
            }
        }

        /// <summary>
        /// Toggles playback and starts from the first image if the previous run reached the end.
        /// _totalTime is converted to milliseconds for PlayVideo.
        /// </summary>
        [Action("OnPlayButtonClick:")]
        private void OnPlayButtonClick(NSButton sender)
        {
            if (_imageIndex >= _images.Count)
                _imageIndex = 0;

            _playState = !_playState;

            if (_playState)
            {
                PlayVideo(_totalTime * 1000);
                PlayButton.Title = "||";
            }
            else
            {
                // The running loop sees _playState false and exits, so the controls are restored
                // here straight away.
                PlayButton.Title = "▶";
                QHButton.Enabled = true;
                QLButton.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors the Next handler: it steps back one image and stops at index 0.
        /// </summary>
        [Action("OnPrevButtonClick:")]
        private void OnPrevButtonClick(NSButton sender)
        {
            // 防止切换录像时操作报错
            lock (_imgLock)
            {
                if (_imageIndex < 1)
                    return;

                ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[--_imageIndex]);

                if (_imageIndex < 1)
                    PrevButton.Enabled = false;
                RefreshIndexCount();
            }
        }

        /// <summary>
        /// Selects High and shows the loading indicator. Both quality buttons stay disabled until
        /// the reload finishes, so no second reload can start meanwhile.
        /// </summary>
        [Action("OnQHButtonClick:")]
        private async void OnQHButtonClick(NSButton sender)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                QHButton.Enabled = false;
                QLButton.Enabled = false;
                LoadingImage.Hidden = false;
                _imageQuality = ImageQuality.High;
                QHButton.WantsLayer = true;
                QHButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
                QLButton.WantsLayer = true;
                QLButton.Layer.BackgroundColor = NSColor.Clear.CGColor;
            });

            await ChangeImageQuality();

            _platformManager.MainDispatcher.Invoke(() =>
            {
                QHButton.Enabled = true;
                QLButton.Enabled = true;
                LoadingImage.Hidden = true;
            });
        }

        /// <summary>
        /// Same flow as the High handler, with Low selected and highlighted.
        /// </summary>
        [Action("OnQLButtonClick:")]
        private async void OnQLButtonClick(NSButton sender)
        {
            _platformManager.MainDispatcher.Invoke(() =>
            {
                QHButton.Enabled = false;
                QLButton.Enabled = false;
                LoadingImage.Hidden = false;
                _imageQuality = ImageQuality.Low;
                QHButton.WantsLayer = true;
                QHButton.Layer.BackgroundColor = NSColor.Clear.CGColor;
                QLButton.WantsLayer = true;
                QLButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            });

            await ChangeImageQuality();

            _platformManager.MainDispatcher.Invoke(() =>
            {
                QHButton.Enabled = true;
                QLButton.Enabled = true;
                LoadingImage.Hidden = true;
            });
        }

        /// <summary>
        /// Dragging the slider stops playback and maps its 0 to 1 value onto indexes 0 to count-1
        /// by truncation; 0.5 with 11 images gives index 5.
        /// </summary>
        [Action("OnTimeChanged:")]
        private void OnTimeChanged(NSSlider sender)
        {
            _playState = false;
            PlayButton.Title = "▶";
            QHButton.Enabled = true;
            QLButton.Enabled = true;
            if (_images.Count < 1)
                return;
            var percent = sender.DoubleValue * (_images.Count - 1);
            _imageIndex = (int)percent;
            ImageView.Image = new miviVel.Mac.MacControls.AlsarenNSImage(_images[_imageIndex]);

            // The timer uses the slider fraction directly: 0.5 with a 5 s total reads 2.5 s.
            TimerTextField.StringValue = $"{(sender.DoubleValue * _totalTime).ToString("0.0")}s : {_totalTime.ToString("0.0")}s";
            RefreshIndexCount();
        }
    }
}
