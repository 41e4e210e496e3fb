/*
 * Tab for images of type Ob. Besides what the base loads from the report data, it shows only those
 * newly arrived images that are OB graph images.
 */
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    public class OBGraphTabItemViewModel : AbstractExamImagesViewModel
    {
        public OBGraphTabItemViewModel(ReportData reportData)
            : base("LoadingOBGraph", reportData, ImageType.Ob)
        {
            Description = "OBGraph";
        }

        protected override void LocalImageArrived(LocalExamImage localExamImage)
        {
            if (localExamImage is ObGraphImage)
            {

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

                // Images is a collection the view observes, so the add runs through the main
                // dispatcher rather than on the thread that raised the event.
                _platformManager.MainDispatcher.Invoke(
                        () => { Images.Add(examImageVm); });
            }
        }
    }
}
