using System;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{

    /// <summary>
    /// Drives account registration: entering the account details, downloading the check image, and
    /// submitting.
    /// </summary>
    public interface IAccountRegister
    {
        /// <summary>
        /// 当前注册账户信息变化，由注册成功验证图片填写信息后触发
        /// </summary>
        event EventHandler<CurrentRegisterAccount> CurrentRegisterAccountChanged;

        /// <summary>
        /// 注册按钮是否可点击
        /// </summary>
        bool IsRegisterAccountEnable { get; }

        /// <summary>
        /// 更新注册使用的账户信息
        /// </summary>
        /// <param name="accountName"></param>
        /// <param name="password"></param>
        /// <param name="confirmPassword"></param>
        /// <returns></returns>
        void UpdateRegisterAccountInfo(string accountName, string password, string confirmPassword = null);

        /// <summary>
        /// 下载验证图片
        /// </summary>
        /// <returns></returns>
        Task DownLoadCheckImage();

        /// <summary>
        /// 注册，返回注册结果
        /// </summary>
        Task<RegisterResult> Register();

    }


}
