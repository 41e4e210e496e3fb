using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 管理器，管理系统参数
	/// </summary>
	public interface ISystemManager : IClientManager, IDisposable, ILoadDataBeforeShowMainPageManager {
		/// <summary>
		/// 账号设置已经准备好了
		/// </summary>
		event EventHandler AccountSettingLoaded;

		/// <summary>
		/// 所有的参数集合
		/// </summary>
		IReadOnlyList<IParameter> Parameters { get; }
		/// <summary>
		/// 服务器地址
		/// </summary>
		string ServerAddress { get; }
		/// <summary>
		/// 服务器端口
		/// </summary>
		int Port { get; }

		/// <summary>
		/// 服务配置相关
		/// </summary>
		ServerAddressConfig ServerConfig { get; }
		/// <summary>
		/// 获得参数
		/// </summary>
		/// <typeparam name="T">参数的类型</typeparam>
		/// <param name="name">参数的名字</param>
		/// <returns></returns>
		T GetParameter<T>(string name) where T : class, IParameter;

		/// <summary>
		/// 获得参数的值
		/// </summary>
		/// <typeparam name="T">参数的值</typeparam>
		/// <param name="name">参数名字</param>
		/// <param name="defaultValue">默认值</param>
		/// <returns></returns>
		T GetValue<T>(string name, T defaultValue = default(T));

		/// <summary>
		/// 保存所有的账户设置
		/// </summary>
		void SaveUserSetting();

		/// <summary>
		/// 保存于账户无关的设置
		/// </summary>
		void SaveUserCommonSetting();

		/// <summary>
		/// 重置系统配置，更换服务器时进行
		/// </summary>
		void ResetSystemSetting();

		/// <summary>
		/// 添加服务器项的参数
		/// </summary>
		/// <param name="parameter">需要添加的服务器项参数</param>
		void AddServerItemParameter(IParameter parameter);

		/// <summary>
		/// 当前客户端所登录服务器是否进行过替换
		/// </summary>
		/// <returns>返回是否替代过</returns>
		bool IsReplaceLoginServer();
	}
}
