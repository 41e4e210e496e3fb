/*
 * Page view model for grading an exam image. It is exposed as IImageGradePageViewModel and adds no
 * state or behaviour to BasePageViewModel.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// The page grading one exam image.
    /// </summary>
    public class ImageGradePageViewModel : BasePageViewModel, IImageGradePageViewModel
    {
        public ImageGradePageViewModel(ExamData examData)
        {
        }
    }
}
