/*
 * A grid with one added flag, AutoHide.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IRTTable:IGrid, IBlockElement, IElement, IReportElement
	{
		bool AutoHide { get; set;}
	}
}
