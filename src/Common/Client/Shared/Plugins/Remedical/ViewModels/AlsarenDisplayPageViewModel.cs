/*
 * Backs the display page: it offers every image quality as a choice, forwards a chosen quality to
 * the display channel manager, opens the grading page for the current channel's exam data, and
 * mirrors the channel manager's loading state into IsBusy. The channel manager is the shared state
 * here. The view model reads its current channel, subscribes to its loading event in the
 * constructor and detaches in DoDispose. DoDispose also disposes the optional exam-data view
 * model.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class AlsarenDisplayPageViewModel : BasePageViewModel, IAlsarenDisplayPageViewModel
    {
        #region fields
        protected readonly IDisplayChannelManager ChannelManager;
        private readonly IUIManager _uiManager;
        private readonly IPlatformManager _platformManager;

        /// <summary>
        /// Backing field for SelectedImageQuality; a write through the property also pushes the
        /// quality to the channel manager.
        /// </summary>
        private ImageQuality _selectedImageQuality;
        #endregion

        #region IAlsarenDisplayPageViewModel implementation
        public IReadOnlyList<ImageQuality> AvailableImageQualities { get; }

        public ImageQuality SelectedImageQuality
        {
            get { return _selectedImageQuality; }
            set
            {
                // Assigning the current value again does nothing, so the channel manager is asked
                // only when the quality actually changes.
                if (_selectedImageQuality != value)
                {
                    _selectedImageQuality = value;
                    OnPropertyChanged(() => SelectedImageQuality);
                    OnSelectedImageQualityChanged();
                }
            }
        }

        public ButtonCommand ImageGradeCommand { get; }

        public AbstractExamDatasViewModel ExamDatasViewModel { get; protected set; }

        public bool IsAlsarenImage { get; set; }
        #endregion

        #region ctor

        public AlsarenDisplayPageViewModel(AbstractExamDatasViewModel examDatasViewModel = null)
        {
            ExamDatasViewModel = examDatasViewModel;
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            ImageGradeCommand = new ButtonCommand(OnExecuteGrade, "Grade");
            ChannelManager = AppManager.Instance.GetManager<IDisplayChannelManager>();
            // This subscription is removed when the page is disposed, so the channel manager keeps
            // this view model alive until it detaches.
            ChannelManager.IsLoagingStateChanged += OnIsLoagingStateChanged;

            var imageQualities = new List<ImageQuality>();

            // Enum.GetValues returns every ImageQuality member sorted by numeric value, so the
            // list offers all qualities in that order.
            foreach (var item in Enum.GetValues(typeof(ImageQuality)))
            {
                imageQualities.Add((ImageQuality)item);
            }

            AvailableImageQualities = imageQualities;

            // The result goes into the backing field rather than the property, so construction
            // neither raises PropertyChanged nor calls ChangeImageQulityAsync.
            var priorType = AppManager.Instance.GetManager<ISystemManager>().GetValue<string>("ImageProcessingPriorType");
            // The setting "Speed" in any letter case selects the low quality (fast) files; any other
            // value, including a missing one, selects the high quality ones.
            _selectedImageQuality = string.Compare(priorType, "Speed", StringComparison.OrdinalIgnoreCase) == 0
                ? ImageQuality.Low
                : ImageQuality.High;
        }

        ~AlsarenDisplayPageViewModel()
        {
            // Detaches the same handler as DoDispose; removing a handler that is no longer
            // attached has no effect, so both may run.
            ChannelManager.IsLoagingStateChanged -= OnIsLoagingStateChanged;
        }

        #endregion

        #region private functions

        /// <summary>
        /// The loading event may arrive on any thread, so IsBusy is set through the main dispatcher
        /// and is true while the channel is loading.
        /// </summary>
        private void OnIsLoagingStateChanged(object sender, bool b)
        {
            _platformManager.MainDispatcher.Invoke(()  =>
            {
                IsBusy = b;
            });
        }

        /// <summary>
        /// Does nothing when no channel is displayed; otherwise it opens the grade page for that
        /// channel's exam data. Because the method is async void, no caller can observe its
        /// exceptions, so they are caught and logged here.
        /// </summary>
        private async void OnExecuteGrade(object o)
        {
            try
            {
                var channel = ChannelManager.CurrentDisplayChannel;

                if (channel != null)
                {
                    var gradePageDataContext = new ImageGradePageViewModel(channel.ExamData);
                    await _uiManager.ShowPageAsync<IImageGradePageViewModel>(gradePageDataContext, false, true, null);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"OnExecuteGrade ex :{e}");
            }
        }

        /// <summary>
        /// Runs fire-and-forget from the setter: a failed change is only logged, and the selected
        /// value is not rolled back.
        /// </summary>
        private async void OnSelectedImageQualityChanged()
        {
            try
            {
                await ChannelManager.ChangeImageQulityAsync(SelectedImageQuality);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"OnSelectedImageQualityChanged ex:{e}");
            }
        }
        #endregion
        #region public functions
        protected override void OnExecuteClose(object o)
        {
            Logger.WriteLineInfo("OnExecuteClose DispalyWindow");
            base.OnExecuteClose(o);
        }
        #endregion

        protected override void DoDispose()
        {
            // The handler is removed before base disposal. The exam-data view model is disposed
            // last; it may be null when none was passed in.
            ChannelManager.IsLoagingStateChanged -= OnIsLoagingStateChanged;
            base.DoDispose();
            ExamDatasViewModel?.Dispose();
        }
    }
}
