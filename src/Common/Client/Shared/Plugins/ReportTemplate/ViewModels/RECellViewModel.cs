using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.ReportTemplate.ViewModels
{
    /// <summary>
    /// RETable Cell View Model
    /// </summary>
    public class RECellViewModel : CellViewModel
    {
        /// <summary>
        /// RECell's view model
        /// </summary>
        /// <param name="element"></param>
        /// <param name="reportInfo"></param>
        public RECellViewModel(ICell element, ReportInfo reportInfo = null) : base(element, reportInfo)
        {
        }

        /// <summary>
        /// Create InputImageListViewModel
        /// </summary>
        /// <param name="element"></param>
        /// <param name="elementValue"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        protected override InputImageListViewModel CreateInputImageListElement(InputImageList element, ImageListElementValue elementValue, IElementViewModel parent)
        {
            // Returns this client's image list subtype so the cell holds the editable version.
            // Parent is set by the initializer, after the constructor has run, so the constructor
            // cannot see the parent.
            return new REInputImageListViewModel(element, elementValue)
            {
                Parent = parent
            };
        }

        /// <summary>
        /// Create TableViewModel
        /// </summary>
        /// <returns></returns>
        protected override TableViewModel CreateTableElement(RTTable rtTable, ReportInfo reportInfo, IElementViewModel parent)
        {
            // The nested table gets this client's subtype with the caller's reportInfo. Parent is
            // assigned only after construction, as above.
            return new RETableViewModel(rtTable, reportInfo)
            {
                Parent = parent
            };
        }
    }
}
