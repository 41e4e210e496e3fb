/*
 * Declares an inline space element sized by an integer count of space units.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	/// <summary>
	/// 表示一个可水平输入的空字符
	/// </summary>
	public interface ISpace : IInLineElemnt
	{
		int SpaceUnitCount { get; set; }
	}
}
