/*
 * A text input element with a date-time format string, plus a display flag and a real-time flag.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IDateTimeElement:ITextElement, IInLineElemnt, IElement, IReportElement, IInputElement
	{
		string DateTimeFormat{ get; set; }//日期时间格式

		bool ShowEnabled{ get; set; }//是否显示有效
		bool IsRealTime{ get; set; }//是否为实时

	}
}
