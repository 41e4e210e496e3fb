/*
 * Builds the display page for one exam image or video by creating and wiring its child view
 * models: record, playback, features, grading and cross guider. A change in play status or in the
 * display channel clears the features' measures, and a close request from grading ends evaluation
 * mode. On Android it also sets up a share command and a share view model typed by the exam data's
 * video kind. DoDispose unhooks these events, closes the display channel and disposes the children
 * in turn.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    public class MeasureDisplayPageViewModel : AlsarenDisplayPageViewModel
    {
        private string _title;
        private bool _isMovie;
        private bool _saveSuccess;
        private bool _isHidden;
        private ShareRemedicalPageViewModel _shareRemedicalViewModel;
        private bool _shareButtonVisible;

        /// <summary>
        /// Raised only when IsHidden actually changes, after the property-changed notification,
        /// with the new value.
        /// </summary>
        public event EventHandler<bool> IsHiddenChanged;

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value) return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool IsMovie
        {
            get { return _isMovie; }
            set
            {
                if (_isMovie == value) return;
                _isMovie = value;
                OnPropertyChanged(nameof(IsMovie));
            }
        }

        public bool SaveSuccess
        {
            get { return _saveSuccess; }
            set
            {
                if (_saveSuccess == value) return;
                _saveSuccess = value;
                OnPropertyChanged(nameof(SaveSuccess));
            }
        }

        public Command ShareCommand { get; }

        public ShareRemedicalPageViewModel ShareRemedicalViewModel
        {
            get { return _shareRemedicalViewModel; }
            set
            {
                if (_shareRemedicalViewModel == value) return;
                _shareRemedicalViewModel = value;
                OnPropertyChanged(() => ShareRemedicalViewModel);
            }
        }

        public bool ShareButtonVisible
        {
            get { return _shareButtonVisible; }
            set
            {
                if (_shareButtonVisible == value) return;
                _shareButtonVisible = value;
                OnPropertyChanged(() => ShareButtonVisible);
            }
        }

        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if (_isHidden != value)
                {
                    _isHidden = value;
                    OnPropertyChanged(nameof(IsHidden));
                    IsHiddenChanged?.Invoke(this, _isHidden);
                }
            }
        }
        public ExamData CurrentExamData { get; }
        public ExamRecordViewModel RecordViewModel { get; }
        public FeaturesViewModel FeaturesViewModel { get; }
        public ImageGradePageViewModel GradeViewModel { get; }
        public PlayImageViewModel PlayViewModel { get; }
        public CrossGuiderControllerViewModel CrossGuiderViewModel { get; }
        public ObservableCollection<PatientInfoViewModel<string>> PatientInfos { get; private set; }

        /// <summary>
        /// The whole page is built from dataViewModel, whose Model supplies the image flag, the
        /// exam record id and the grading data.
        /// </summary>
        public MeasureDisplayPageViewModel(ExamDataViewModel dataViewModel) : base(null)
        {
            IsAlsarenImage = dataViewModel.Model.IsAlsarenImage;
            var record = AppManager.Instance.GetManager<IExamRecordManager>()
                .GetExamRecordById(dataViewModel.Model.ExamRecordId);

            InitializePatientInfos(dataViewModel.PatienInfoProperties);

            CrossGuiderViewModel = new CrossGuiderControllerViewModel();
            RecordViewModel = new ExamRecordViewModel(record);
            PlayViewModel = new PlayImageViewModel();
            // Playback exists before FeaturesViewModel because FeaturesViewModel is given it.
            PlayViewModel.PlayStatusChanged += PlayViewModel_PlayStatusChanged;
            FeaturesViewModel = new FeaturesViewModel(PlayViewModel);

            GradeViewModel = new ImageGradePageViewModel(dataViewModel.Model);
            GradeViewModel.ClosedRequest += OnClosedRequest;

            IsMovie = dataViewModel.IsCine;
            // The title follows the same cine flag as IsMovie: a cine gives the "Video" text,
            // otherwise "Images".
            Title = dataViewModel.IsCine ? TranslateHelper.Translate("Video") : TranslateHelper.Translate("Images");

            ChannelManager.CurrentDisplayChannelChanged += OnCurrentDisplayChannelChanged;

            CurrentExamData = dataViewModel.GetExamData();

            // On any other OS type, ShareCommand and ShareRemedicalViewModel stay null.
            ShareButtonVisible = AppManager.Instance.GetManager<IPlatformManager>().OSType == OSType.Android;
            if (ShareButtonVisible)
            {
                this.ShareCommand = new ButtonCommand((o) => ShowSharePopup(o), "", null);
                // Uses the first file with high image quality; with no such file the file name is
                // null.
                var fileName = CurrentExamData.Files.FirstOrDefault(f => f.ImageQuality == ImageQuality.High)?.FileToken.FileName;
                // Both movie data types share as ExamVideo; every other data type shares as
                // ExamImg.
                var shareType = CurrentExamData.DataType == VidType.AlsarenVidMovie ||
                                CurrentExamData.DataType == VidType.ThirdVidMovie
                                    ? ShareType.ExamVideo
                                    : ShareType.ExamImg;
                ShareRemedicalViewModel = new ShareRemedicalPageViewModel(shareType, fileName);
            }
        }

        /// <summary>
        /// Runs only from ShareCommand, which exists only when ShareRemedicalViewModel was created
        /// as well.
        /// </summary>
        private void ShowSharePopup(object o)
        {
            ShareRemedicalViewModel.ShowSharePopup();
        }

        /// <summary>
        /// Any play status change drops the current measures and any comments, because they
        /// belonged to the frame that was shown.
        /// </summary>
        private void PlayViewModel_PlayStatusChanged(object sender, EventArgs e)
        {
            FeaturesViewModel.ClearMeasures();
            FeaturesViewModel.CommentsViewModel?.Clear();
        }

        private void OnClosedRequest(object sender, EventArgs e)
        {
            FeaturesViewModel.IsInEvaluate = false;
        }

        private void OnCurrentDisplayChannelChanged(object sender, EventArgs e)
        {
            FeaturesViewModel.ClearMeasures();
        }

        /// <summary>
        /// Adds one entry per property, in input order, holding that property's name and value.
        /// </summary>
        private void InitializePatientInfos(System.Collections.Generic.IEnumerable<PatienInfoProperty> patientPropertys)
        {
            this.PatientInfos = new ObservableCollection<PatientInfoViewModel<string>>();
            foreach (var property in patientPropertys)
            {
                this.PatientInfos.Add(
                    new PatientInfoViewModel<string>(property.Name)
                    {
                        Value = property.Value
                    });
            }
        }

        /// <summary>
        /// Playback is stopped and handlers detached before the children are disposed. The channel
        /// close is started without being awaited. An exception at any step is logged and skips
        /// every step after it, including base.DoDispose.
        /// </summary>
        protected override void DoDispose()
        {
            try
            {
                PlayViewModel.StopPlaying();
                PlayViewModel.PlayStatusChanged -= PlayViewModel_PlayStatusChanged;
                ChannelManager.CurrentDisplayChannelChanged -= OnCurrentDisplayChannelChanged;
                ChannelManager.CloseCurrentDisplayChannelAsync();
                GradeViewModel.ClosedRequest -= OnClosedRequest;
                FeaturesViewModel.ClearMeasures();

                PlayViewModel.Dispose();
                FeaturesViewModel.Dispose();
                GradeViewModel.Dispose();
                RecordViewModel.Dispose();
                ShareRemedicalViewModel?.Dispose();
                base.DoDispose();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"MesureDisplayPageViewModel Dispose ex :{ex}");
            }
        }
    }
}
