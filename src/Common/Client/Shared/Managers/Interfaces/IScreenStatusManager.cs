using System;
using Alsaren.IUS.Common.Client;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 视图窗口的状态管理器
	/// </summary>
	public interface IScreenStatusManager : IClientManager, IDisposable {
		/// <summary>
		/// 终端屏幕的状态已变化
		/// </summary>
		event EventHandler<ScreenStatus> ScreenStatusChanged;
		/// <summary>
		/// 获取当前的屏幕状态
		/// </summary>
		ScreenStatus CurrentScreenStatus { get; }

		/// <summary>
		/// 改变预览的状态
		/// </summary>
		/// <param name="screenStatus"></param>
		void ChangeScreenStatus(ScreenStatus screenStatus);
	}
}
