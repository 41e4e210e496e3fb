/*
 * Combines the text and input view models with a list of string items and a display style for
 * selectors.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
	public interface ISelectorViewModel : ITextViewModel, IInputElementViewModel,IViewModel
	{
	    SelectorDisplayStyle DisplayStyle { get; set; }

	    List<string> Items { get; set; }
    }
}
