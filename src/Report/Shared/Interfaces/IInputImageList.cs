/*
 * A block of images with a column count, a shared image width and height, and a border flag.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IInputImageList:IBlockElement, IElement, IReportElement
	{
		int Column{ get; set; } //列
		double ImageWidth{ get; set; } //图像的宽度
		double ImageHeight{ get; set; }//图像的高度       
		bool HasImageBorder{ get; set; } //是否有图像的边界
	}
	
}
