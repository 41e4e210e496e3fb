/*
 * The root of the element hierarchy. It requires only a settable string Id.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IReportElement
	{
		string Id{ get; set; } //元素ID
	}
}
