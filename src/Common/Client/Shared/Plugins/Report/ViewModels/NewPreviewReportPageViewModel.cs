/*
 * Prepares the data shown on a modal report preview page. The constructor gets the report and
 * exam-data managers from AppManager, rewrites the stored patient gender into the matching
 * template item, and reads the description and summary texts. It then has the report manager set
 * up the report's images, starts a remote image update without awaiting it, and builds the share
 * command and its share view model. RemoteImagesCompleted tells listeners when the manager reports
 * that the remote image update has finished.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels
{
    public class NewPreviewReportPageViewModel : ModalPageViewModel, INewPreviewReportPageViewModel
    {
        #region field
        private readonly INewReportManager _reportManager;
        private readonly IExamDataManager _examDataManager;
        #endregion

        #region const 

        /// <summary>
        /// Stored gender values that TranslateGenderValueToSelecteItem compares against,
        /// case-sensitively.
        /// </summary>
        private const string Female = "Female";

        private const string Male = "Male";

        #endregion

        #region event
        public event EventHandler RemoteImagesCompleted;
        #endregion

        #region public property
        public ReportInfo ReportInfo { get; }

        public string IllnessDescription { get; }

        public string Summary { get; }

        public Command ShareCommand { get; }

        #endregion

        private ShareRemedicalPageViewModel _shareRemedicalViewModel;
        public ShareRemedicalPageViewModel ShareRemedicalViewModel
        {
            get
            {
                return _shareRemedicalViewModel;
            }
            set
            {
                // Raising PropertyChanged only on a real change avoids notifying bindings when the
                // same instance is assigned again.
                if(_shareRemedicalViewModel != value)
                {
	                _shareRemedicalViewModel = value;
	                OnPropertyChanged(()=>ShareRemedicalViewModel);
                }
            }
        }

        /// <summary>
        /// The template item texts accepted as a male choice; the first template item found in this
        /// list replaces the stored value.
        /// </summary>
        private readonly IEnumerable<string> _maleList = new List<string> { "男", "雄", "公", "雄性" };

        private readonly IEnumerable<string> _femaleList = new List<string> { "女", "雌", "母", "雌性" };

        #region ctor
        public NewPreviewReportPageViewModel(ReportInfo reportInfo)
        {
            _examDataManager = AppManager.Instance.GetManager<IExamDataManager>();
            _reportManager = AppManager.Instance.GetManager<INewReportManager>();

            ReportInfo = reportInfo;
            TranslateGender(reportInfo);
            // When the tag is missing, IllnessDescription stays null; Summary below behaves the
            // same way.
            if (reportInfo.ElementValues.ContainsKey(ElementTag.ReportDescription))
            {
                IllnessDescription = reportInfo.ElementValues[ElementTag.ReportDescription].GetValue().ToString();
            }
            if (reportInfo.ElementValues.ContainsKey(ElementTag.ReportSummary))
            {
                Summary = reportInfo.ElementValues[ElementTag.ReportSummary].GetValue().ToString();
            }

            // The report's images are set up first, so the remote update that follows works on
            // initialized images.
            _reportManager.InitializeReportInfoImages(ReportInfo);

            // The call is not awaited, so the constructor returns while the update may still be
            // running, with IsBusy set to true.
            UpdateRemoteImages();

            ShareCommand = new ButtonCommand(ShowSharePopup, "", null);
            ShareRemedicalViewModel = new ShareRemedicalPageViewModel(ShareType.ExamReport, ReportInfo.Id);
        }

        private void ShowSharePopup(object o) 
        {
            ShareRemedicalViewModel.ShowSharePopup();
        }
        #endregion

        #region private function
        private async void UpdateRemoteImages()
        {
            IsBusy = true;
            // The manager calls this callback to signal completion; the event is raised from
            // inside that callback.
            await _reportManager.UpdateRemoteImages(ReportInfo, () =>
                {
                    // Checking for null keeps the event from being invoked when no handler is
                    // attached.
                    if (RemoteImagesCompleted != null)
                    {
                        RemoteImagesCompleted(this, EventArgs.Empty);
                    }
                });
            // IsBusy is cleared only after the awaited update returns.
            IsBusy = false;
        }

        /// <summary>
        /// Picks a name in order: the ExamDataId, then the name ImageMappingManager maps from
        /// Value, then Value itself. Each later choice is used only when the earlier one is null or
        /// empty.
        /// </summary>
        private string GetImageName(FileImageValue fileImageValue)
        {
            var name = fileImageValue.ExamDataId;
            if (string.IsNullOrEmpty(name))
            {
                name = ImageMappingManager.GetImageName(fileImageValue.Value);
            }

            if (string.IsNullOrEmpty(name))
            {
                name = fileImageValue.Value;
            }

            return name;
        }

        private void TranslateGender(ReportInfo reportInfo)
        {
            // Searches every block for the first element tagged PatientGender; the translation
            // runs only when that element is a SingleSelected.
            var singleSelected = reportInfo.Template.Blocks.SelectMany(b => b.Elements)
                                           .FirstOrDefault(e => ElementTag.PatientGender.Equals(e.Tag)) as SingleSelected;

            IElementValue elementValue;
            if (singleSelected != null && reportInfo.ElementValues.TryGetValue(ElementTag.PatientGender, out elementValue))
            {
                // Only text values are changed, and the change is made in place inside
                // reportInfo.ElementValues, so ReportInfo shows the translated value.
                var textEv = elementValue as TextElementValue;
                if (textEv != null)
                {
                    textEv.Value = TranslateGenderValueToSelecteItem(textEv.Value, singleSelected.Items);
                }
            }
        }

        /// <summary>
        /// Example: with value "Male" and items containing "雄", the method returns "雄". If no item
        /// is in the list, or the value is neither constant, the value is returned unchanged.
        /// </summary>
        private string TranslateGenderValueToSelecteItem(string value, List<string> items)
        {
            if (value == Male)
            {
                var maleSelectedItem = items.FirstOrDefault(i => _maleList.Contains(i));
                if (!string.IsNullOrEmpty(maleSelectedItem))
                {
                    return maleSelectedItem;
                }
            }

            if (value == Female)
            {
				var femaleSelectedItem = items.FirstOrDefault(i => _femaleList.Contains(i));
				if (!string.IsNullOrEmpty(femaleSelectedItem))
				{
					return femaleSelectedItem;
				}
            }

            return value;
        }

        #endregion
    }
}
