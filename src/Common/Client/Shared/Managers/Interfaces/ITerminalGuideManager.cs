using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 终端引导的配置管理
	/// </summary>
	public interface ITerminalGuideManager : IClientManager, IDisposable {
		/// <summary>
		/// 配置信息
		/// </summary>
		TerminalGuideConfig GuideConfig { get; set; }

		/// <summary>
		/// 是否需要展示引导
		/// </summary>
		/// <returns></returns>
		bool NeedShowGuide();
		/// <summary>
		/// 创造体验终端
		/// </summary>
		/// <returns></returns>
		Task<AssignResult> AddDemoTerminal();
	}
}
