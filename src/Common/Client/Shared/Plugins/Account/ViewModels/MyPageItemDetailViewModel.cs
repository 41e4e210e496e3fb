/*
 * One entry in the "my" page list, identified by a key from MyPageItemConstant. Its text is the
 * translation of that key. Running its navigate command opens the matching settings, information
 * or terminal page.
 */
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;


namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    public class MyPageItemDetailViewModel : ItemDetailBaseViewModel
    {
        public MyPageItemDetailViewModel(string key)
            : base(key)
        {
        }

        public string DisplayContent
        {
            get
            {
                // Computed on each read, so no change notification is needed while Key stays the
                // same.
                return TranslateHelper.Translate(Key);
            }
        }

        protected override void OnNavigateCommandExecute(object sender)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            switch (Key)
            {
                case MyPageItemConstant.SystemSetting:
                    uiManager.ShowPageAsync<ISystemSettingPageViewModel>(new SystemSettingPageViewModel(), false, true);
                    break;
                case MyPageItemConstant.SystemInfo:
                    uiManager.ShowPageAsync<ISystemInfoPageViewModel>(new SystemInfoPageViewModel(), false, true);
                    break;
                // The QR code key and any unknown key open nothing.
                case MyPageItemConstant.MyQrCode:
                    break;
                case MyPageItemConstant.UltrasonicMachine:
                    uiManager.ShowPageAsync<IMyTerminalPageViewModel>(new MyTerminalPageViewModel(), false, true);
                    break;
                default:
                    break;
            }
        }
    }
}
