/*
 * The block-container contract that ICell and other bodies implement. Blocks is an ordered
 * read-only list, changed through the add, insert and remove methods, and there is a
 * collection-changed event. GetAllElements returns elements rather than only blocks.
 */
using System;
using System.Collections.Generic;

using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.IUS.Common.Args;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IReportTemplateBody
	{
		event EventHandler<CollectionChangedArgs<IBlockElement>> BlocksCollectionChanged;
		//返回块的列表
		IReadOnlyList<IBlockElement> Blocks { get; }
		void AddBlock (IBlockElement block); //添加块
		void RemoveBlock (IBlockElement block);
		void InsertBlock (IBlockElement block,int index);
		//返回所有的元素
		IEnumerable<IElement> GetAllElements ();
	}
}
