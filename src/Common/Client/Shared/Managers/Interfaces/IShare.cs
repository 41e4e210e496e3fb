using System;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	/// <summary>
	/// 远程检查的一些工具，主要是生成远程检查需要的一些工具
	/// </summary>
	public interface IShare : IDisposable, IFeature {
		/// <summary>
		/// 获取分享相关的ShareInfo
		/// </summary>
		/// <param name="shareType">想要获取的分享信息类型</param>
		/// <param name="primaryKey">唯一标识</param>
		/// <param name="language">当前的语言</param>
		/// <returns></returns>
		ShareInfo GetShareInfo(ShareType shareType, string primaryKey, string language);
	}
}
