/*
 * The core element contract: the element's position among its siblings, a parent link, tags,
 * alignment and margin. It also covers finding the document, cloning, and walking the ancestors.
 */
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IElement:IReportElement
	{
		int Index{ get; set; }//孩子的索引位置
		/// <summary>
		/// Parent is typed as IReportElement, so a parent does not have to be an IElement.
		/// </summary>
		IReportElement Parent{ get; set; }//父节点（parent)

		ElementTag Tag{ get; set; }//标记

		MeasureTag MeasureTag{ get; set; } //测量标记

		HorizontalLayout HorizontalAlignment{ get; set; }//水平布局
		VerticalLayout VerticalAlignment{ get; set; }//垂直方向布局    
		RTThickness Margin{ get; set; }

		ElementType ElementType{ get; } //元素的类型

		ReportTemplateDocument GetReportTemplateDocument();//得到报告模板文档

		IElement Clone (); //创建克隆节点

		ElementTag GetFetusTag ();//返回胎儿Tag

		IEnumerable<IElement> GetLogicalAncestry();   
	}
}
