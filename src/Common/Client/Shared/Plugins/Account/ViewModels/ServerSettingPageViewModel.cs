/*
 * Hosts a ServerSettingViewModel inside a page and closes the page when that view model reports a
 * server change. The view model is built on a background task after the constructor returns.
 * ServerSetting therefore starts null, and views see it arrive through the change notification.
 */
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    public class ServerSettingPageViewModel : BasePageViewModel,IServerSettingPageViewModel
    {
        #region Fields

        private bool _needRestart;
        private ISystemManager _systemManager;
        private ServerSettingViewModel _serverSetting;
        #endregion

        #region Properties

        public ServerSettingViewModel ServerSetting
        {
            get
            {
                return _serverSetting;
            }
            set
            {
                _serverSetting = value;
                OnPropertyChanged(() => ServerSetting);
            }
        }
        #endregion

        #region Constructor

        public ServerSettingPageViewModel(bool needRestart = false)
        {
            _needRestart = needRestart;
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            LoadServerSetting();

        }
        #endregion
        private void LoadServerSetting()
        {
            // Runs on the thread pool, so IsBusy and ServerSetting are set from a non-UI thread.
            Task.Run(() =>
            {
                IsBusy = true;
                // When the system manager reports a replaced login server, the client is reset
                // before the settings view model is built.
                if (_systemManager.IsReplaceLoginServer())
                {
                    AppManager.Instance.GetManager<IvCloudClientManager>().TryResetClientLeaf();
                }
                ServerSetting = new ServerSettingViewModel(_needRestart);
                // Subscribed inside the task, right after the view model is assigned.
                ServerSetting.ServerChanged += OnServerChanged;
                IsBusy = false;
            });
        }
        private void OnServerChanged(object sender, EventArgs e)
        {
            // Any server change closes the page.
            OnClosedRequest();
        }

        protected override void DoDispose()
        {
            // ServerSetting may still be null if the page is disposed before the background
            // load has assigned it.
            var serverSetting = ServerSetting;
            if (serverSetting != null)
            {
                serverSetting.ServerChanged -= OnServerChanged;
            }
            base.DoDispose();
        }
    }
}
