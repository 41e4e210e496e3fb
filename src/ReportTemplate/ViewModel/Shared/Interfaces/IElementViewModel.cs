/*
 * Declares the view model for one report element: id and index, tags, alignment, a settable
 * parent, selection and change flags, deletion and access to the element; GetParent<T> accepts
 * only class types that implement IElementViewModel.
 */
using System;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
	public interface IElementViewModel : IViewModel, IDisposable
	{
		string Id { get; }

		int Index { get; }

	    ElementTag Tag { get; set; }

	    MeasureTag MeasureTag { get; set; }

	    HorizontalLayout HorizontalAlignment { get; set; }

	    VerticalLayout VerticalAlignment { get; set; }

	    IElementViewModel Parent { get; set; }

	    bool IsSelected { get; set; }

	    bool IsChanged { get; set; }

	    void Delete();

	    IElement GetElement();
	    T GetParent<T>() where T : class,IElementViewModel;
	}
}
