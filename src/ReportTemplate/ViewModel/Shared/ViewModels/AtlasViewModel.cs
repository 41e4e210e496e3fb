using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    /// <summary>
    /// Edits the layout of an atlas through the block members; its images are not edited here.
    /// </summary>
    public class AtlasViewModel : BlockViewModel<AtlasElement>
    {
        public AtlasViewModel(AtlasElement element, ImageListElementValue elementValue)
            : base(element)
        {
        }
    }
}
