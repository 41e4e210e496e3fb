/*
 * A grid cell that is an element and also a block container (IReportTemplateBody). It adds
 * background, borders and a change event.
 */
using System;
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface ICell:IElement, IReportTemplateBody
	{
		RTColor Background{ get; set; }//背景色
		Borders Borders{ get; }//边框

		void ClearBlocks();//清除块

		event EventHandler OnCellBackGroundChanged;
	}
}
