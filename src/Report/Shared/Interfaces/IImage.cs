/*
 * An inline image element with a stretch mode and a width and height of type double.
 */
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IImage:IInLineElemnt, IElement, IReportElement
	{
		ImageStretch Stretch{ get; set; }

		double Width{ get; set; }
		double Height{ get; set; }

	}
	
}
