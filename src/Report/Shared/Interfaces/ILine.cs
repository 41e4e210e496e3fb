/*
 * An inline shape drawn as a line, with a width and a border style.
 */
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface ILine:IShape, IInLineElemnt, IElement, IReportElement
	{
		double Width{ get; set; }

		RTBorderStyle BorderStyle{ get; set; }
	}
}
