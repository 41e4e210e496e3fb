/*
 * Declares the font, colour, line length, line width and wrapping settings of inline text
 * elements, with styles kept as a list of RTFontStyle values.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{

	public interface ITextElement : IInLineElemnt
	{
	    new event EventHandler OnFontColorChanged;
	    string FontName { get; set; }
		double FontSize { get; set; }
		List<RTFontStyle> FontStyles { get; set; }
		RTColor FontColor { get; set; }
		RTColor Background { get; set; }

		int LineLength { get; set; }
		double LineWidth { get; set; }
		bool TextWrap { get; set; }
	}

	public enum RTFontStyle
	{
		Regular,
		Bold,
		Italic,
		Underline,
		Strikeout
	}
}
