/*
 * Wraps a ServerSettingViewModel as a tab item. The constructor creates it synchronously and
 * passes an empty string to the base tab item.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;


namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    public class ServerSettingTabItemViewModel : TabItemViewModel
    {

        #region Properties

        public ServerSettingViewModel ServerSetting { get; }

        #endregion

        #region Constructor
        public ServerSettingTabItemViewModel(bool needRestart = false)
            : base(string.Empty)

        {
            ServerSetting = new ServerSettingViewModel(needRestart);
        }
        #endregion

    }
}
