using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 检查报告模版管理
	/// </summary>
	public interface IReportTemplateManager : IClientManager, ILoadDataBeforeShowMainPageManager, IDisposable {
		/// <summary>
		/// 报表模板集合变更
		/// </summary>
		event EventHandler<CollectionChangedArgs<ReportTemplateDocument>> ReportTemplateCollectionChanged;

		/// <summary>
		/// 当前模板文档变更
		/// </summary>
		event EventHandler<ReportTemplateDocument> CurrentTemplateChanged;

		/// <summary>
		/// 当前编辑的模版
		/// </summary>
		ReportTemplateDocument DefaultReportTemplate { get; set; }

		/// <summary>
		/// 报表模板的集合
		/// </summary>
		IReadOnlyList<ReportTemplateDocument> ReportTemplates { get; }

		/// <summary>
		/// 删除缓存的报告模板
		/// 当模板的路径为空时，保存的模板会被自动删除
		/// </summary>
		/// <param name="reportTemplateDocument">报告模板</param>
		void DeleteReportTemplate(ReportTemplateDocument reportTemplateDocument);

		/// <summary>
		/// 保存报告模板到缓存中
		/// </summary>
		/// <param name="reportTemplateDocument">检查报告模板</param>
		void SaveReportTemplate(ReportTemplateDocument reportTemplateDocument);

		/// <summary>
		/// 检查报告的模板目录有变化
		/// 使用报告的保存位置
		/// </summary>
		/// <param name="defaultFolder">默认的目录</param>
		/// <param name="userDefinedFolder">设置的目录</param>
		void SetUserDefinedFolder(string defaultFolder, string userDefinedFolder);

		/// <summary>
		/// 刷新模板
		/// </summary>
		void Refresh();
	}
}
