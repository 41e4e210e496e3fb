/*
 * An element that exposes its child elements as an ordered read-only list.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IBlockElement:IElement
	{
		IReadOnlyList<IElement> Elements{ get; } //元素列表	
	}
}
