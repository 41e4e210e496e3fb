/*
 * The grid contract: column definitions, row definitions and a map of cells keyed by position,
 * each with its own change event. It also has operations to merge cells, set the grid's cells and
 * look cells up.
 */
using System;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.IUS.Common.Args;
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IGrid:IBlockElement, IElement, IReportElement
	{
		event EventHandler<CollectionChangedArgs<RTColumnDefinition>> ColumnDefinitionCollectionChanged;
		event EventHandler<CollectionChangedArgs<RTRowDefinition>> RowDefinitionCollectionChanged;
		event EventHandler<CellsChangedArgs> CellsChanged;

		IReadOnlyList<RTColumnDefinition> ColumnDefinitions{ get; } //列的定义
		IReadOnlyList<RTRowDefinition> RowDefinitions{ get; } //行的定义
		/// <summary>
		/// Cells is keyed by CellPostion. GetCellPosition finds a cell's key in this map, and
		/// GetCell looks a cell up by row and column index.
		/// </summary>
		IReadOnlyDictionary<CellPostion, ICell> Cells{ get; } //单元的位置

		void MergeCell (int startRowIndex,int endRowIndex,int startColumnIndex,int endColumnIndex);//合并单元

		void SetCells (int row ,int column);//设置单元

		CellPostion GetCellPosition (ICell cell); //得到单元位置

		ICell GetCell(int rowIndex,int columnIndex); //得到单元格

	}
}
