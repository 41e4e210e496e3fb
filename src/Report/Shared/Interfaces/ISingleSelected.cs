/*
 * Declares an inline text input that chooses from string Items, shown as the selected item alone
 * or as all items.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{public interface ISingleSelected : ITextElement,IInLineElemnt,IInputElement
    {

	    SelectorDisplayStyle DisplayStyle { get; set; }

	    List<string> Items { get; set; }
    }

	public enum SelectorDisplayStyle
    {
        OnlyShowSelectedItem,
        ShowAllItems
    }
}
