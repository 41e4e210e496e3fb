/*
 * Page view model that holds the raw bytes of one local exam image, set once at construction and
 * exposed read-only for display.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class LocalExamImagePageViewModel : BasePageViewModel, ILocalExamImagePageViewModel
    {
        public byte[] ImageBytes { get; }

        public LocalExamImagePageViewModel(byte[] imageBytes)
        {
            ImageBytes = imageBytes;
        }
    }
}
