/*
 * Declares an inline text element holding text that is set directly.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IStaticText : ITextElement,IInLineElemnt
	{
		string Text { get; set; }
	}
}
