/*
 * An element that takes input, with a read-only flag and a default value.
 */
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IInputElement:IElement, IReportElement
	{
		bool IsReadOnly{ get; set; }//只读属性

		IElementValue GetDefaultValue();//得到默认的值
	}
}
