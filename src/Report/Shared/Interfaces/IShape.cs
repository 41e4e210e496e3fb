/*
 * Declares an inline shape element with a stroke colour and thickness.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    public interface IShape :IInLineElemnt,IElement
    {
        RTColor Stroke { get; set; }
        double Thickness { get; set; }
    }
}
