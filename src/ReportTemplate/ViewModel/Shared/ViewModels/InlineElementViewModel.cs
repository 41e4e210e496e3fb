/*
 * Narrows ElementViewModel to inline elements and only forwards the element to the base
 * constructor.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class InlineElementViewModel<T> : ElementViewModel<T> where T : class, IInLineElemnt
    {
        protected InlineElementViewModel(T element)
            : base(element)
        {
        }
    }
}
