/*
 * An internal multi-choice input with a display style and a list of items. Items has a setter, so
 * the whole list can be replaced.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	internal interface IMultiSelected:ITextElement, IInLineElemnt, IElement, IReportElement, IInputElement
	{
		SelectorDisplayStyle DisplayStyle{ get; set; } //显示样式
		List<string> Items{ get; set; } //多个选项
	}
	
}
