using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	///     远程维护的查询、推送、维护、获取log的管理
	/// </summary>
	public interface IRemoteManagementManager : IClientManager, IDisposable {
		/// <summary>
		///     高级维护的结果已更新
		/// </summary>
		event EventHandler<ApiUpdateArgs> ApiUpdated;

		/// <summary>
		///     任务进度已变化
		/// </summary>
		event EventHandler<ProcessChangedArgs> ProcessChanged;

		/// <summary>
		///     终端已断开连接
		/// </summary>
		event EventHandler<DisconnectArgs> TerminalDisconnect;

		/// <summary>
		///     已维护的终端
		/// </summary>
		ConcurrentDictionary<string, TerminalDetail> WorkTerminals { get; }

		/// <summary>
		///     正在连接的终端
		/// </summary>
		string RemoteControlTerminalId { get; set; }

		/// <summary>
		///  获取界面上的的终端数量
		/// </summary>
		/// <returns></returns>
		int MatchTerminalCount();

		/// <summary>
		/// 强制将TProfile/Model规则设为默认
		/// </summary>
		void SetDefaultRmMessage();

		/// <summary>
		///     查询补丁信息
		/// </summary>
		/// <param name="terminals">需要查询的终端ID</param>
		/// <returns>补丁信息</returns>
		Task<IEnumerable<PatchInfo>> GetPatchesAsync(IEnumerable<TerminalDetail> terminals);

		/// <summary>
		/// 获取全部的终端
		/// </summary>
		/// <param name="count">获取的数量</param>
		/// <returns></returns>
		Task<IEnumerable<TerminalDetail>> GetTerminalsAsync(int count);

		/// <summary>
		///     根据关键字查询终端
		/// </summary>
		/// <param name="count">终端的数量</param>
		/// <param name="keyword">关键字</param>
		/// <returns>终端集</returns>
		Task<IEnumerable<TerminalDetail>> GetTerminalsByKeyWordAsync(int count, string keyword);

		/// <summary>
		///     根据关键字获取更多终端
		/// </summary>
		/// <param name="index">终端索引</param>
		/// <param name="count">终端的数量</param>
		/// <param name="keyword">关键字</param>
		/// <returns>终端集</returns>
		IEnumerable<TerminalDetail> GetMoreTerminalsByKeyword(int index, int count, string keyword);

		/// <summary>
		///     获取log文件
		/// </summary>
		/// <param name="fileToken">log的唯一标识</param>
		/// <param name="filePath">log下载的本地路径</param>
		/// <param name="progress">进度回调，返回进度</param>
		/// <param name="cancelTokenSource">取消对象</param>
		Task GetFileAsync(string fileToken, string filePath, Action<double> progress = null, CancellationTokenSource cancelTokenSource = null);

		/// <summary>
		///     发送远程连接请求
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		Task<RmTerminalStatus> SendConnectRequestAsync(string terminalId);

		/// <summary>
		///     发送取消连接请求
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		Task<RmTerminalStatus> SendDisconnectRequestAsync(string terminalId);

		/// <summary>
		///     发送推送补丁请求
		/// </summary>
		/// <param name="terminalIds">推送补丁的终端Id列表</param>
		/// <param name="fileToken">补丁的唯一标识</param>
		/// <param name="patchName"></param>
		Task<RmTerminalStatus> SendPushPatchRequest(IEnumerable<string> terminalIds, string fileToken, string patchName);

		/// <summary>
		///     发送查询log请求
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		/// <param name="startTime">Log起始时间</param>
		/// <param name="endTime">Log结束时间</param>
		Task<RmTerminalStatus> SendGetLogRequest(string terminalId, DateTime startTime, DateTime endTime);

		/// <summary>
		///     发送高级维护请求
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		/// <param name="path">API路径</param>
		/// <param name="arg">函数参数大小</param>
		/// <param name="loops">执行函数次数</param>
		Task<RmTerminalStatus> SendExcuteApiRequest(string terminalId, string path, int arg, int loops);
		/// <summary>
		/// 发送取消请求
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		/// <param name="taskType">任务类型</param>
		/// <param name="taskStatus">取消之前的执行状态</param>
		/// <param name="detailType">执行的具体操作</param>
		Task SendCancelRequest(string terminalId, TaskType taskType, TaskStatus taskStatus, DetailType detailType);
		/// <summary>
		///     添加或更新已维护的终端
		/// </summary>
		/// <param name="terminal">终端信息</param>
		void AddOrUpdateWorkTerminal(TerminalDetail terminal);

		/// <summary>
		///     删除已维护的终端
		/// </summary>
		/// <param name="terminal">终端</param>
		void DeleteWorkTerminal(TerminalDetail terminal);
		/// <summary>
		///     更新终端的状态
		/// </summary>
		/// <param name="terminalId">终端ID</param>
		/// <param name="connect">终端状态</param>
		void UpdateConnectTerminal(string terminalId, bool connect);

		/// <summary>
		/// 发送运行脚本任务请求
		/// </summary>
		/// <param name="terminalId"></param>
		/// <param name="version"></param>
		/// <param name="parameterMessages"></param>
		/// <param name="remoteMaintenanceType"></param>
		/// <returns></returns>
		Task<RmTerminalStatus> RunScriptAsync(string terminalId, string version, IEnumerable<AdditionParameterMessage> parameterMessages, RemoteMaintenanceType remoteMaintenanceType);
	}
}
