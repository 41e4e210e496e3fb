using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	using Report = Alsaren.miviVel.Report;
	/// <summary>
	/// 检查报告的工具
	/// </summary>
	public interface IReport : IDisposable, IFeature {
		/// <summary>
		/// 通过报告Id去拉取报告的详细信息
		/// </summary>
		/// <param name="reportId">报告id</param>
		ReportInfo DownloadReportById(string reportId);

		/// <summary>
		/// 根据报告的Id拉取报告详细信息
		/// </summary>
		/// <param name="reportId">报告Id</param>
		/// <remarks>当失败时Data.Report为null</remarks>
		Task<ReportInfo> DownloadReportByIdAsync(string reportId);

		/// <summary>
		/// 根据口令拉取报告的详细信息
		/// </summary>
		/// <param name="downloadCode"></param>
		ReportInfo DownloadReportByCode(string downloadCode);
		/// <summary>
		/// 根据口令拉取报告的详细信息
		/// </summary>
		/// <param name="downloadCode">口令</param>
		/// <remarks>当失败时Data.Report为null</remarks>
		Task<ReportInfo> DownloadReportByCodeAsync(string downloadCode);

		/// <summary>
		/// 保存存储报告Webview需要的图片
		/// </summary>
		/// <param name="imageBytes">图片的二进制数组</param>
		/// <remarks>存储报告Webview需要的图片，先上传到Fss再保存到本地数据库</remarks>
		/// <returns>保存的图片ID，如果失败则返回null</returns>
		string StoreFile(byte[] imageBytes);

		/// <summary>
		/// 保存存储报告Webview需要的图片
		/// </summary>
		/// <param name="imageBytes">图片的二进制数组</param>
		/// <remarks>存储报告Webview需要的图片，先上传到Fss再保存到本地数据库</remarks>
		/// <returns>保存的图片ID，如果失败则返回null</returns>
		Task<string> StoreFileAsync(byte[] imageBytes);

		/// <summary>
		/// 保存存储报告Webview需要的信息
		/// </summary>
		/// <param name="terminalRecordId">终端记录Id</param>
		/// <param name="reportInfo">报告信息</param>
		/// <remarks>存储报告Webview需要的信息，存储到本地数据库中，表为Report_ReportInfo</remarks>
		/// <returns>保存的报告信息，如果失败则返回null</returns>
		string AddReport(string terminalRecordId, ReportInfo reportInfo);

		/// <summary>
		/// 保存报告信息到本地
		/// </summary>
		/// <param name="terminalRecordId"></param>
		/// <param name="reportInfo"></param>
		/// <returns></returns>
		string NewAddReport(string terminalRecordId, Report.Shared.Models.ReportInfo reportInfo);

		/// <summary>
		/// 更新报告信息到本地
		/// </summary>
		/// <param name="terminalRecordId"></param>
		/// <param name="reportInfo"></param>
		/// <returns></returns>
		string NewUpdateReport(string terminalRecordId, Report.Shared.Models.ReportInfo reportInfo);
		/// <summary>
		/// 获取报告信息
		/// </summary>
		/// <param name="terminalRecordId"></param>
		/// <returns></returns>
		IEnumerable<Report.Shared.Models.ReportInfo> NewGetReports(string terminalRecordId);

		/// <summary>
		/// 获取报告信息异步
		/// </summary>
		/// <param name="terminalRecordId"></param>
		/// <returns></returns>
		Task<IEnumerable<Report.Shared.Models.ReportInfo>> NewGetReportsAsync(string terminalRecordId);
		/// <summary>
		/// 根据文件名获取缓存的文件信息
		/// </summary>
		/// <param name="fileName">文件名</param>
		/// <remarks>根据文件名获取缓存的文件信息</remarks>
		/// <returns>文件的二进制数组，如果失败则返回null</returns>
		byte[] GetFile(string fileName);

		/// <summary>
		/// 根据文件名获取缓存的文件信息
		/// </summary>
		/// <param name="fileName">文件名</param>
		/// <remarks>根据文件名获取缓存的文件信息</remarks>
		/// <returns>文件的二进制数组，如果失败则返回null</returns>
		Task<byte[]> GetFileAsync(string fileName);

		/// <summary>
		/// 获取报告地址
		/// </summary>
		/// <returns></returns>
		string GetReportUrl();
	}
}
