/*
 * Declares text formatting for element view models, with italic, bold and underline as separate
 * flags, plus font, colours, wrapping, and line length and width.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
	public interface ITextViewModel : IElementViewModel, IViewModel
	{
		string FontName { get; set; }

		double FontSize { get; set; }

		bool IsItalic { get; set; }

		bool IsBold { get; set; }

		bool IsUnderline { get; set; }

        RTColor FontColor { get; set; }

        RTColor Background { get; set; }

		bool TextWrap { get; set; }

		int LineLength { get; set; }

		double LineWidth { get; set; }
	}
}
