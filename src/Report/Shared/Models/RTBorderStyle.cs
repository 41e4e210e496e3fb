/*
 * Lists border line styles, from none and solid to dashed, dotted and double.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
	/// <summary>
	/// 虚实线段
	/// </summary>
	public enum RTBorderStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        Double
    }
}
