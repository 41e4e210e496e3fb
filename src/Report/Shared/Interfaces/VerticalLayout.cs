/*
 * Lists vertical placement choices, including stretching to fill the height.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	/// <summary>
	/// 垂直布局
	/// </summary>
	public enum VerticalLayout
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }
}
