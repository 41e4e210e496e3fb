/*
 * Shows one multi-frame student image and the answers marked on its frames, where each answer's
 * TargetTime is a frame number. The constructor starts a download by file token. When the download
 * completes, the frame count is read from the file and handed to every answer. Setting FrameNo
 * shows the answer placed on that frame. FillAnswer adds answers, the erase and skip commands
 * remove or jump to them, and the EraseAnswer, ShowAnswer and FileDownload events report these
 * changes outward.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.miviVel.Common.Vid2;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class TeachingDisplayViewModel : ViewModel
    {
        private readonly ITeachingManager _teachingManager;

        private bool _isReadonly;
        /// <summary>
        /// Frame 0 is the starting frame.
        /// </summary>
        private int _frameNo;
        private string _displayAnswerId;

        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }

        public int FrameNo
        {
            get
            {
                return _frameNo;
            }
            set
            {
                if (_frameNo != value)
                {
                    _frameNo = value;
                    // Changing the frame re-evaluates which answer is visible, and DisplayAnswer
                    // reads _frameNo, so the field must be set first.
                    DisplayAnswer();
                    OnPropertyChanged(() => FrameNo);
                }
            }
        }

        private string _imagePath;
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            private set
            {
                if (_imagePath != value)
                {
                    _imagePath = value;

                    // Listeners learn the downloaded file's local path only when it differs from
                    // the previous one.
                    FileDownload?.Invoke(this, _imagePath);
                }
            }
        }

        /// <summary>
        /// This stays 0 until a download completes, and FillAnswer refuses to add answers while it
        /// is 0.
        /// </summary>
        private int _imageCount;
        public string FileTokenString { get; private set; }

        public ObservableCollection<ImageAnswerViewModel> Answers { get; set; }

        public string DisplayAnswerId
        {
            get
            {
                return _displayAnswerId;
            }
            private set
            {
                if (_displayAnswerId != value)
                {
                    _displayAnswerId = value;

                    // ShowAnswer fires with the Id of the answer now on screen, or an empty string
                    // when the frame has none.
                    ShowAnswer?.Invoke(this, _displayAnswerId);
                }
            }
        }

        private object _displayLock = new object();

        public EventHandler<string> EraseAnswer;
        public EventHandler<string> ShowAnswer;
        public EventHandler<string> FileDownload;

        public TeachingDisplayViewModel(string fileToken, bool isReadonly)
        {
            _isReadonly = isReadonly;

            _teachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            FileTokenString = fileToken;

            Answers = new ObservableCollection<ImageAnswerViewModel>();
            DownloadImageFile(fileToken);
        }

        private void DownloadImageFile(string fileToken)
        {
            IsBusy = true;

            var downloadInfo = new TeachingImageDownLoadInfo(fileToken);
            // Completion is handled through this callback, so the constructor returns while IsBusy
            // is still true.
            downloadInfo.DownloadSuccessful += OnDownloadSuccessful;
            _teachingManager.GetDownLoadImageData(downloadInfo);
        }

        private void OnDownloadSuccessful(object sender, string filePath)
        {
            ImagePath = filePath;
            if (!string.IsNullOrEmpty(filePath))
            {
                // The frame count comes from opening the downloaded file. Answers that already
                // exist receive it because they may have been added before the download finished.
                _imageCount = new AlsarenImageData(filePath, OperationMode.Open).ImageCount;
                foreach (var item in Answers)
                {
                    item.UpdateCoordinates(_imageCount);
                }
            }
            else
            {
                // An empty path means the download failed. The user is prompted, and _imageCount
                // keeps its previous value.
                AppManager.Instance.GetManager<IUIManager>().ShowMessageBox("Prompt", "NewVersionDownloadFailed", Alsaren.IUS.Common.Client.Enums.MessageBoxButtonEnum.Ok);
            }

            IsBusy = false;
        }

        public void InitAnswerDetails(List<AnswerDetail> answerDetails)
        {
            Answers?.Clear();
            // Details with a negative TargetTime are unanswered and get no marker. The rest are
            // editable only when the view is not read-only.
            foreach (var item in answerDetails.Where(q => q.TargetTime >= 0).
                Select(x => new ImageAnswerViewModel(x.SubjectId, x.SubjectName, x.TargetTime, !_isReadonly)).ToList())
            {
                if (!_isReadonly)
                {
                    // Only editable answers can be erased, but any answer can be jumped to.
                    item.EraseCommand = new ButtonCommand(OnEraseAnswer);
                }
                item.SkipCommand = new ButtonCommand(OnSkipAnswer);

                item.UpdateCoordinates(_imageCount);
                Answers.Add(item);
            }

            // After a rebuild, the answer on the current frame is shown at once.
            DisplayAnswer();
        }

        public int FillAnswer(string id, string name)
        {
            if (!_isReadonly && _imageCount > 0)
            {
                var currentFrame = FrameNo;

                // Each frame holds at most one filled answer. For example, at FrameNo 5 with
                // nothing on frame 5, an answer is added and 5 is returned; a second fill on frame
                // 5 returns -1.
                var answer = Answers.FirstOrDefault(a => a.TargetTime == currentFrame);
                if (answer == null)
                {
                    var item = new ImageAnswerViewModel(id, name, currentFrame, true);
                    item.EraseCommand = new ButtonCommand(OnEraseAnswer);
                    item.SkipCommand = new ButtonCommand(OnSkipAnswer);

                    item.UpdateCoordinates(_imageCount);
                    Answers.Add(item);

                    return item.TargetTime;
                }
            }
            return -1;
        }

        private void OnEraseAnswer(object obj)
        {
            if (!_isReadonly)
            {
                string id = obj as string;
                if (!string.IsNullOrEmpty(id))
                {
                    var answer = Answers.FirstOrDefault(a => a.Id == id);
                    if (answer != null)
                    {
                        Answers.Remove(answer);

                        // The owner is notified only after removal so that it can reset its own
                        // record of this answer.
                        EraseAnswer?.Invoke(this, id);
                    }
                }
            }
        }

        private void OnSkipAnswer(object obj)
        {
            string id = obj as string;
            if (id != null)
            {
                var answer = Answers.FirstOrDefault(a => a.Id == id);
                if (answer != null)
                {
                    // Jumping goes through the FrameNo setter, which shows the answer. If the
                    // frame is already current, nothing changes.
                    FrameNo = answer.TargetTime;
                }
            }
        }

        public void DisplayAnswer()
        {
            lock (_displayLock)
            {
                if (Answers != null)
                {
                    string answerId = string.Empty;
                    foreach (var answer in Answers)
                    {
                        // Only answers on the current frame are visible. If several share the
                        // frame, the last one's Id becomes DisplayAnswerId.
                        answer.IsVisible = (answer.TargetTime == _frameNo);
                        if (answer.IsVisible)
                        {
                            answerId = answer.Id;
                        }
                    }

                    DisplayAnswerId = answerId;
                }
            }
        }
    }
}
