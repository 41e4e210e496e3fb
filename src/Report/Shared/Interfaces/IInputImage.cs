/*
 * An input image that adds a border flag to the image and input contracts.
 */
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IInputImage:IImage, IInLineElemnt, IElement, IReportElement, IInputElement
	{
		bool HasBorder{ get; set; }//布尔型类型，返回是否有边界
	}
}
