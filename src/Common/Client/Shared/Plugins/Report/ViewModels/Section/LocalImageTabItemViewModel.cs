/*
 * Tab for images of type Local. Besides what the base loads from the report data, it shows newly
 * arrived local images, except worksheet and OB graph images.
 */
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    public class LocalImageTabItemViewModel : AbstractExamImagesViewModel
    {
        public LocalImageTabItemViewModel(ReportData reportData)
            : base("LoadingLocalImages", reportData, ImageType.Local)
        {
            Description = "LocalImages";
        }

        protected override void LocalImageArrived(LocalExamImage localExamImage)
        {
            if (localExamImage is WorkSheetImage || localExamImage is ObGraphImage)
            {
                return;
            }

            // A new view model is already unselected, so IsSelected = false makes the setter
            // return at once and the element value is not touched. SetImageElementValue then reads
            // the real state.
            var examImageVm = new ExamImageViewModel
            {
                Name = localExamImage.Id,
                ImageBytes = localExamImage.ImageBytes,
                IsSelected = false
            };

            if (_elementValue != null)
            {
                examImageVm.SetImageElementValue(_elementValue);
            }

            _platformManager.MainDispatcher.Invoke(
                () => { Images.Add(examImageVm); });
        }
    }
}
