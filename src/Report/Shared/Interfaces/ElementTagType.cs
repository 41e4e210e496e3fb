/*
 * General is 0 and the default, and DiagnosticEntry is 1.
 */
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	//标记类型
	public enum ElementTagType
	{
		General, //普通元素
		DiagnosticEntry, //诊断入口,在导出报告的时候标记为诊断入口
	}

}
