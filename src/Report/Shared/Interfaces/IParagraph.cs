/*
 * The paragraph contract: line spacing, an event for changes to the child collection, and methods
 * to add, insert and remove inline children.
 */
using System;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.IUS.Common.Args;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	/// <summary>
	/// Reprensents a block element that hosts in-line elements.
	/// </summary>
	public interface IParagraph:IBlockElement, IElement, IReportElement
	{
		float LineSpace { get; set; }

		event EventHandler<CollectionChangedArgs<IElement>> ElementsCollectionChanged;
		
		/// <summary>
		/// Children can be removed by element or by index. AddElement and InsertElement accept only
		/// IInLineElemnt, so this interface cannot put a block inside a paragraph.
		/// </summary>
		void RemoveElement(IElement element);
		void RemoveElement(int elementIndex);
		void AddElement(IInLineElemnt element);
		void InsertElement(IInLineElemnt element, int index);
	}
}
