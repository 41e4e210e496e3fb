/*
 * An image-list element with a column count, gap and border flags, and a transparent-background
 * option.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IInputImageListElement:IElement, IReportElement
	{
		int Column{ get; set; } //列
		//此元素之间是否包含插入
		bool HasGap{ get; set; }
		//是否具有图片的边界
		bool HasImageBorder{ get; set; }

		bool TransparentBackground{get;set;}//是否有透明的背景颜色
	}
}
