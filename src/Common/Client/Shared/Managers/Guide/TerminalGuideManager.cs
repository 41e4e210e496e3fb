/*
 * Decides whether the terminal guide should be shown and can bind a demo terminal to the current
 * account. The constructor fetches the account, system and platform managers from
 * AppManager.Instance and captures the server configuration reference once, so both public methods
 * read the server name from that captured object. Both the guide decision and the demo assignment
 * depend on a string parameter named after the current server with a "Demo" suffix, whose value is
 * an "id:password" pair. The one hard-coded server name skips that parameter and uses a built-in
 * pair.
 */
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Guide
{
    public class TerminalGuideManager : ClientManager, ITerminalGuideManager
    {
        /// <summary>
        /// 平台管理器接口
        /// </summary>
        private readonly IPlatformManager _platformManager;

        private readonly IAccountManager _accountManager;

        private readonly ISystemManager _systemManager;

        public TerminalGuideConfig GuideConfig { get; set; }

        private ServerAddressConfig _addressConfig;

        public TerminalGuideManager()
        {
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            _addressConfig = _systemManager.ServerConfig;
            GuideConfig = new TerminalGuideConfig(_platformManager.LoginSource);
        }

        public bool NeedShowGuide()
        {
            var ignoreGuide = false;
            // A missing IgnoreGuide parameter counts as false, so only an explicit true value
            // suppresses the guide.
            if (_systemManager.GetParameter<BoolParameter>("IgnoreGuide") != null)
                ignoreGuide = _systemManager.GetParameter<BoolParameter>("IgnoreGuide").Value;
            // The guide is shown only when the server calls for it, the account has no terminals
            // yet, and IgnoreGuide is not set.
            return IsServerShowGuide() && _accountManager.Terminals.Count == 0 && !ignoreGuide;
        }

        /// <summary>
        /// 添加演示终端
        /// </summary>
        /// <returns>新增终端报告</returns>
        public async Task<AssignResult> AddDemoTerminal()
        {
            var currentServerName = _addressConfig.DedaultServerUrl.ServerName;

            var info = string.Empty;
            // For this exact server name the built-in pair is used and no parameter is read.
            if (currentServerName == "rd.server.example:9096")
            {
                //如果为研发环境，取之外配置
                info = "DEMO_TERMINAL_ID:DEMO_TERMINAL_PASSWORD";
            }
            else
            {
                // The key is the server name plus "Demo", for example "host:1234" gives
                // "host:1234Demo". A missing parameter leaves info empty, and the method then
                // fails.
                var infoParam = _systemManager.GetParameter<StringParameter>($"{currentServerName}Demo");
                if (infoParam != null)
                    info = infoParam.Value;
            }

            if (string.IsNullOrEmpty(info))
                return AssignResult.Fail;

            // Exactly one colon is required: "id:pw" gives two parts, while "id" or "a:b:c" return
            // Fail. A password that contains ':' therefore cannot be used.
            var terminalInfos = info.Split(':');
            if (terminalInfos.Length != 2)
                return AssignResult.Fail;

            await _accountManager.IsTerminalExistingAsync(terminalInfos[0]);
            return await _accountManager.AssignTerminalAsync(terminalInfos[0], terminalInfos[1]);
        }

        /// <summary>
        /// 是否服务器要求显示
        /// </summary>
        /// <returns></returns>
        private bool IsServerShowGuide()
        {
            var currentServerName = _addressConfig.DedaultServerUrl.ServerName;
            // The mere presence of the "{server}Demo" parameter turns the guide on, even when its
            // value is empty. In that case AddDemoTerminal still returns Fail.
            if (currentServerName == "rd.server.example:9096") //特殊处理：研发环境为测试环境
                return true;
            //特殊处理：如果有演示终端的相关配置，则需要显示终端引导页。
            var infoParam = _systemManager.GetParameter<StringParameter>($"{currentServerName}Demo");
            if (infoParam != null)
                return true;
            return false;
        }
    }
}
