/*
 * Adds a stretch mode, width and height to the element view model for images.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
	public interface IImageViewModel : IElementViewModel, IViewModel
	{
		ImageStretch Stretch { get; set; }

		double Width { get; set; }

		double Height { get; set; }
	}
}
