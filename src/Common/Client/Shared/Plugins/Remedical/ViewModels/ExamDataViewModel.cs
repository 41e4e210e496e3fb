/*
 * Wraps one ExamData item for display in a list. It passes through the item's fields, turns its
 * patient details into labelled rows with permission masking, and opens the item in the measuring
 * viewer when commanded. Selection is tied to an optional report element set through
 * SetImageElementValue: setting IsSelected writes the image into that element, and value changes
 * from a single-image element update IsSelected. Preview-image and download-state events from the
 * ExamData are raised again as property changes on the main dispatcher, filtered to the selected
 * exam record when the host is Remedical. DoDispose detaches the ExamData handlers and the handler
 * on the current element value.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.IO;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
    using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Carotid3D;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure;
    using Alsaren.miviVel.Protocol.Infrastructures;
    using Alsaren.miviVel.Report.Shared.Models;

    public class ExamDataViewModel : ViewModel
    {
        private readonly ExamData _examData;
        private readonly IPlatformManager _platformManager;
        private readonly IExamRecordManager _examRecordManager;
        private bool _isSelected;
        private readonly bool _hostIsRemedical;
        private IElementValue _elementValue;

        public string Id => _examData.Id;

        public Carotid3DIconViewModel Carotid3DIcon { get; }

        public string Application => _examData.Application;

        /// <summary>
        /// Null when the exam has no carotid info.
        /// </summary>
        public string CarotidType => _examData.CarotidInfo?.CarotidScanType.ToString();

        public byte[] PreviewImageBytes => _examData.PreviewImageBytes;

        public DownloadState DownloadState => _examData.DownloadState;

        public bool IsCine => _examData.IsMovie;

        public ExamData Model => _examData;

        /// <summary>
        /// A new value is first pushed into the element value through OnIsSelectedChanged, then
        /// announced; assigning the current value does nothing.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnIsSelectedChanged();
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }

        public int Index => _examData.Index;

        /// <summary>
        /// Rebuilt on every read, so masking follows the account signed in at that moment; reading
        /// it throws if PatientInfo is null.
        /// </summary>
        public IEnumerable<PatienInfoProperty> PatienInfoProperties => LoadPatientDetailes(_examData.PatientInfo);

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Handlers attached here stay on the ExamData until DoDispose runs, so the owner must
        /// dispose this view model to release them.
        /// </summary>
        public ExamDataViewModel(ExamData examData, bool hostIsRemedical)
        {
            _hostIsRemedical = hostIsRemedical;
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            OpenCommand = new RelayCommand(OnExecuteOpen);
            Carotid3DIcon = new Carotid3DIconViewModel(examData);
            _examData = examData;
            _examData.PreviewImageChanged += OnPreviewImageChanged;
            _examData.DownloadStateChanged += OnDownloadStateChanged;
        }

        /// <summary>
        /// Unlike the IsSelected setter, this changes only the flag and notifies, leaving the
        /// element value untouched, so outside code can sync the view without writing back into the
        /// report.
        /// </summary>
        public void SetSelectedState(bool isSelected)
        {
            _isSelected = isSelected;
            OnPropertyChanged(() => IsSelected);
        }

        /// <summary>
        /// Reads the starting selection from the element. A single image counts as selected when
        /// its resolved name equals Id, and a list counts as selected when any of its file images
        /// resolves to Id. Any other element type clears the selection. Only the single-image case
        /// subscribes to later value changes. The field is set directly, so nothing is written back
        /// into the element here.
        /// </summary>
        public void SetImageElementValue(IElementValue imageElementValue)
        {
            _elementValue = imageElementValue;
            if (_elementValue is FileImageValue f)
            {
                var imageName = GetImageName(f);
                _isSelected = Id == imageName;
                OnPropertyChanged(() => IsSelected);
                _elementValue.ValueChanged += OnElementValueChanged;
            }
            else if (_elementValue is ImageListElementValue imageList)
            {
                var fileImageValues = imageList.Value.OfType<FileImageValue>();
                _isSelected = fileImageValues.Any(i => GetImageName(i) == Id);
                OnPropertyChanged(() => IsSelected);
            }
            else
            {
                _isSelected = false;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public ExamData GetExamData()
        {
            return _examData;
        }

        private class UpdateProperty
        {
            internal UpdatePropertyEnum Type { get; }

            public UpdateProperty(UpdatePropertyEnum type)
            {
                Type = type;
            }
        }

        private enum UpdatePropertyEnum
        {
            ThumbnailImage = 0,
            DownloadState = 1
        }

        /// <summary>
        /// Because this is async void, the catch below is the only place that handles failures from
        /// the page, the record check or the channel request; each failure is logged and not
        /// rethrown.
        /// </summary>
        private async void OnExecuteOpen()
        {
            try
            {
                Logger.WriteLineInfo("OnExecuteOpen AlsarenDisplayPage");
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                // Only single images and movies, from Alsaren or third-party sources, open in the
                // measuring viewer; other data types do nothing.
                if (_examData.DataType == VidType.AlsarenVidMovie || _examData.DataType == VidType.AlsarenVidSingle ||
                    _examData.DataType == VidType.ThirdVidMovie || _examData.DataType == VidType.ThirdVidSingle)
                {
                    // The page is shown before the finished check, so it is already visible until
                    // CheckRecordFinishedOrNotAsync returns and its result is assigned to the
                    // record view model.
                    var displayViewModel = new MeasureDisplayPageViewModel(this);
                    await uiManager.ShowPageAsync<IAlsarenDisplayPageViewModel>(displayViewModel).ConfigureAwait(false);

                    var isFinished = await AppManager.Instance.GetManager<IvCloudClientManager>().Remedical
                        .CheckRecordFinishedOrNotAsync(_examData.ExamRecordId);
                    displayViewModel.RecordViewModel.IsFinished = isFinished;
                    // Any image-processing setting other than "Quality" falls back to speed (low quality).
                    var prior = AppManager.Instance.GetManager<ISystemManager>()
                        .GetParameter<IUS.Common.Setting.Shared.ConfigModel.Parameters.EnumStringParameter>(
                            "ImageProcessingPriorType").Value == "Quality"
                        ? ImageQuality.High
                        : ImageQuality.Low;
                    // The display channel for this exam's data is requested last, with the quality
                    // chosen above.
                    await AppManager.Instance.GetManager<IDisplayChannelManager>()
                        .RequestCreateDisplayChannelAsync(_examData, prior);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ShowDisplayPage Exception: {e}");
            }
        }

        /// <summary>
        /// When the host is Remedical, only data of the currently selected exam record is
        /// announced, and nothing is announced when no record is selected; otherwise every change
        /// is. Invoke runs the notification on the main dispatcher and blocks until it completes.
        /// </summary>
        private void OnDownloadStateChanged(object sender, EventArgs eventArgs)
        {
            var selectedExamRecord = _examRecordManager.SelectedExamRecord;
            if (!_hostIsRemedical || _hostIsRemedical && selectedExamRecord != null &&
                _examData.ExamRecordId == selectedExamRecord.Id)
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    OnPropertyChanged(() => DownloadState);
                });
            }
        }

        private void OnPreviewImageChanged(object sender, EventArgs eventArgs)
        {
            // The selected-record filter applies on PC only; on other OS types every preview
            // change is announced.
            if (_platformManager.OSType == OSType.PC)
            {
                var selectedExamRecord = _examRecordManager.SelectedExamRecord;
                if (!_hostIsRemedical || _hostIsRemedical && selectedExamRecord != null &&
                    _examData.ExamRecordId == selectedExamRecord.Id)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        OnPropertyChanged(() => PreviewImageBytes);
                    });
                }
            }
            else
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    OnPropertyChanged(() => PreviewImageBytes);
                });
            }
        }

        protected override void DoDispose()
        {
            _examData.PreviewImageChanged -= OnPreviewImageChanged;
            _examData.DownloadStateChanged -= OnDownloadStateChanged;

            if (_elementValue != null)
            {
                _elementValue.ValueChanged -= OnElementValueChanged;
            }
        }

        /// <summary>
        /// Only single-image elements are subscribed, so the sender is the FileImageValue given to
        /// SetImageElementValue. Selection is recomputed from it without writing back.
        /// </summary>
        private void OnElementValueChanged(object sender, EventArgs e)
        {
            if (sender is FileImageValue f)
            {
                var imageName = GetImageName(f);
                _isSelected = Id == imageName;
                OnPropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Builds rows in a fixed order: ID, name, gender, birthday and age, weight, height, then
        /// obstetric and urology fields when those blocks exist. Each optional row is skipped when
        /// its value is null or empty. The ID row is always present and shows the translated
        /// NoValue text when blank.
        /// </summary>
        private static IEnumerable<PatienInfoProperty> LoadPatientDetailes(PatientInfo patientInfo)
        {
            var list = new List<PatienInfoProperty>();
            list.Add(new PatienInfoProperty("PatientID", GetPatientInfoByUserPermission(patientInfo.PatientId)));
            if (!string.IsNullOrEmpty(patientInfo.PatientName))
            {
                list.Add(new PatienInfoProperty("Name", GetPatientInfoByUserPermission(patientInfo.PatientName)));
            }

            if (patientInfo.IsMale != null)
            {
                list.Add(new PatienInfoProperty("Gender",
                    TranslateHelper.Translate(patientInfo.IsMale.Value ? "Male" : "Female")));
            }

            if (patientInfo.Birthday != null)
            {
                // Birthday uses a fixed yyyy/MM/dd pattern, while the obstetric dates below use
                // the current culture's short date format.
                list.Add(new PatienInfoProperty("Birthday", patientInfo.Birthday.Value.ToLocalTime().ToString("yyyy/MM/dd")));
                // Age counts full years, so a birthday still ahead this year is not yet counted.
                var birthday = patientInfo.Birthday.Value.ToLocalTime().Date;
                // Example: a person born in September and checked in March, 24 calendar years
                // later, starts at 24. The date 24 years back falls in March, which is before the
                // September birthday, so age drops to 23.
                var age = DateTime.Now.Year - birthday.Year;
                if (birthday > DateTime.Now.Date.AddYears(-age))
                {
                    age--;
                }
                list.Add(new PatienInfoProperty("Age", age.ToString(CultureInfo.InvariantCulture)));
            }

            if (patientInfo.Weight != null)
            {
                // ToString on the nullable value formats the number with the current culture,
                // unlike the invariant-culture rows below.
                list.Add(new PatienInfoProperty("Weight", patientInfo.Weight.ToString()));
            }

            if (patientInfo.Height != null)
            {
                list.Add(new PatienInfoProperty("Height", patientInfo.Height.ToString()));
            }

            var patientOBInfo = patientInfo.PatientObInfo;
            if (patientOBInfo != null)
            {
                if (patientOBInfo.LMP != null)
                {
                    list.Add(new PatienInfoProperty("LMP", patientOBInfo.LMP.Value.ToLocalTime().ToShortDateString()));
                }

                if (patientOBInfo.BBT != null)
                {
                    list.Add(new PatienInfoProperty("BBT", patientOBInfo.BBT.Value.ToLocalTime().ToShortDateString()));
                }

                if (patientOBInfo.EstimateDueDate != null)
                {
                    list.Add(new PatienInfoProperty("EDD",
                        patientOBInfo.EstimateDueDate.Value.ToLocalTime().ToShortDateString()));
                }

                if (patientOBInfo.FetusNumber != null)
                {
                    list.Add(new PatienInfoProperty("Fetus",
                        patientOBInfo.FetusNumber.Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (patientOBInfo.GestationalAge != null)
                {
                    var value = string.Empty;
                    // GestationalAge is a day count split into weeks and days. 17 gives 2 weeks 3
                    // days, shown as 2 plus the translated Week then 3 plus the translated Day,
                    // and 14 gives only the weeks part. A value of 0 leaves the text empty, but
                    // the GA row is still added.
                    var addr = patientOBInfo.GestationalAge.Value;
                    var week = addr / 7;
                    var day = addr % 7;
                    if (week == 0 && day != 0)
                    {
                        value = $"{day}{TranslateHelper.Translate("Day")}";
                    }
                    else if (week != 0 && day == 0)
                    {
                        value = $"{week}{TranslateHelper.Translate("Week")}";
                    }
                    else if (week != 0 && day != 0)
                    {
                        value = $"{week}{TranslateHelper.Translate("Week")}{day}{TranslateHelper.Translate("Day")}";
                    }
                    list.Add(new PatienInfoProperty("GA", value));
                }

                if (patientOBInfo.Gravida != null)
                {
                    list.Add(new PatienInfoProperty("Gravida",
                        patientOBInfo.Gravida.Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (patientOBInfo.Para != null)
                {
                    list.Add(new PatienInfoProperty("Para",
                        patientOBInfo.Para.Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (patientOBInfo.AB != null)
                {
                    list.Add(new PatienInfoProperty("AB",
                        patientOBInfo.AB.Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (!string.IsNullOrEmpty(patientOBInfo.Ectopic))
                {
                    list.Add(new PatienInfoProperty("Ectopic", patientOBInfo.Ectopic));
                }
            }

            var patientUrInfo = patientInfo.PatientUrInfo;
            if (patientUrInfo != null)
            {
                if (patientUrInfo.PSA != null)
                {
                    list.Add(new PatienInfoProperty("PSA",
                        patientUrInfo.PSA.Value.ToString(CultureInfo.InvariantCulture)));
                }

                if (patientUrInfo.PPSACoefficient != null)
                {
                    list.Add(new PatienInfoProperty("PPSACoefficient",
                        patientUrInfo.PPSACoefficient.Value.ToString(CultureInfo.InvariantCulture)));
                }
            }

            return list;
        }

        /// <summary>
        /// For a High-permission account the value comes back unchanged, including surrounding
        /// spaces; otherwise it is trimmed and its tail is replaced with stars. A blank value gives
        /// the translated NoValue text, and a single character gives a lone star.
        /// </summary>
        public static string GetPatientInfoByUserPermission(string patientValue, int setonlydisplayInfoLength = -1)
        {
            if (string.IsNullOrWhiteSpace(patientValue))
            {
                return TranslateHelper.Translate("NoValue");
            }

            // With no account detail available, the value is masked.
            var currentAccountDetail = AppManager.Instance.GetManager<IAccountManager>().CurrentAccountDetail;
            if (currentAccountDetail != null && currentAccountDetail.UserPermission == UserPermissions.High)
            {
                return patientValue;
            }

            patientValue = patientValue.Trim();
            var patientNameLength = patientValue.Length;
            if (patientNameLength == 1)
            {
                return "*";
            }

            // With no length given, the shown prefix is a third of the length, at least 1:
            // "Johnson" (7) keeps "Jo" and five stars. A non-negative length is the prefix kept
            // once the value has 3 or more characters, always leaving at least one star.
            var hideLength = setonlydisplayInfoLength < 0
                    ? patientNameLength / 3 == 0
                        ? 1
                        : patientNameLength / 3
                    : patientNameLength / 3 == 0
                        ? 1
                        : Math.Min(setonlydisplayInfoLength, patientNameLength - 1);
            // Two characters give 2 / 3 = 0 in either mode, so one character is kept: "ab" becomes
            // "a*". With a length of 5, "abcdefg" keeps "abcde" plus two stars; a length of 0
            // makes the result all stars.
            var starstring = new string('*', patientNameLength - hideLength);

            return $"{patientValue.Substring(0, hideLength)}{starstring}";
        }

        /// <summary>
        /// Runs only when IsSelected actually changes. For a list element, selecting appends a new
        /// file image carrying Id and the preview bytes in a ByteBuffer, and deselecting removes
        /// the first file image whose Value or resolved name equals Id, if one exists. For a
        /// single-image element, selecting fills its buffer, exam id and value, and deselecting
        /// clears them to null and empty strings.
        /// </summary>
        private void OnIsSelectedChanged()
        {
            if (_elementValue is ImageListElementValue imageListElementValue)
            {
                if (IsSelected)
                {
                    imageListElementValue.AddValue(new FileImageValue(Id)
                    {
                        ImageBuffer = new ByteBuffer(PreviewImageBytes),
                        ExamDataId = Id
                    });
                }
                else
                {
                    var removeValue = imageListElementValue.Value.OfType<FileImageValue>()
                        .FirstOrDefault(v => v.Value == Id || GetImageName(v) == Id);
                    if (removeValue != null)
                    {
                        imageListElementValue.RemoveValue(removeValue);
                    }
                }
            }

            if (_elementValue is FileImageValue fileImageValue)
            {
                if (IsSelected)
                {
                    fileImageValue.ImageBuffer = new ByteBuffer(PreviewImageBytes);
                    fileImageValue.ExamDataId = Id;
                    fileImageValue.Value = Id;
                }
                else
                {
                    fileImageValue.ImageBuffer = null;
                    fileImageValue.ExamDataId = string.Empty;
                    fileImageValue.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Resolves which exam data an element image refers to: its ExamDataId if set, else the
        /// name ImageMappingManager maps its Value to, else the Value itself.
        /// </summary>
        private string GetImageName(FileImageValue fileImageValue)
        {
            var id = fileImageValue.ExamDataId;
            if (string.IsNullOrEmpty(id))
            {
                id = ImageMappingManager.GetImageName(fileImageValue.Value);
            }

            if (string.IsNullOrEmpty(id))
            {
                id = fileImageValue.Value;
            }

            return id;
        }
    }
}
