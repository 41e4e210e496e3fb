/*
 * Makes the shared table view model build its cells as RECellViewModel instances; construction is
 * otherwise handed to the base table unchanged.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.ReportTemplate.ViewModels
{
    public class RETableViewModel : TableViewModel
    {
        public RETableViewModel(IRTTable element, ReportInfo reportInfo = null) : base(element, reportInfo)
        {
        }

        protected override CellViewModel CreateCellElement(RTCell rtCell, ReportInfo reportInfo, IElementViewModel parent)
        {
            // The cell receives the reportInfo passed in and has Parent set when it is created, so
            // it is linked to the given parent element.
            return new RECellViewModel(rtCell, reportInfo) { Parent = parent };
        }
    }
}
