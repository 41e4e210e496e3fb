using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    /// <summary>
    /// Restricts the wrapped element to block element types.
    /// </summary>
    public class BlockViewModel<T> : ElementViewModel<T>, IBlockViewModel where T : class, IBlockElement
    {
        protected BlockViewModel(T element)
            : base(element)
        {
        }
    }
}
