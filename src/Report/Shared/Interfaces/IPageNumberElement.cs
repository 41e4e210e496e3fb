/*
 * An inline text element that adds only a page-number style.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IPageNumberElement:ITextElement, IInLineElemnt, IElement, IReportElement
	{
		PageNumberStyle PageNumberStyle{ get; set; }
	}
}
