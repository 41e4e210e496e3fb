/*
 * Lets the user add server addresses and choose the default one, working directly on the shared
 * ServerConfig from ISystemManager. ServerUrls is that config's own collection, so an added server
 * shows up without copying. Both commands run their slow work on a pool thread with Task.Run. Each
 * command disables its own button while that work runs and re-enables it in finally, so an
 * exception never leaves it off.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The servers of the settings: AddCommand adds the typed address (after its format checks),
    /// SaveCommand makes the selected server the default and connects to it. ServerChanged is
    /// raised once the choice is done (also when nothing changed); with needRestart the program
    /// restarts on a new server.
    /// </summary>
    public class ServerSettingViewModel : ViewModel
    {
        /// <summary>
        /// When true, a successful save restarts the application before ServerChanged is raised.
        /// </summary>
        private readonly bool _needRestart;
        private readonly ISystemManager _systemManager;
        private readonly IUIManager _uiManager;
        private ServerUrlItem _selectedServer;
        private string _newServerAddress;

        public event EventHandler ServerChanged;

        public ObservableCollection<ServerUrlItem> ServerUrls => _systemManager.ServerConfig.ServerUrls;

        public ServerUrlItem SelectedServer
        {
            get { return _selectedServer; }
            set
            {
                if (_selectedServer != value)
                {
                    _selectedServer = value;
                    OnPropertyChanged(() => SelectedServer);
                }
            }
        }

        public string NewServerAddress
        {
            get { return _newServerAddress; }
            set
            {
                if (_newServerAddress != value)
                {
                    _newServerAddress = value;
                    OnPropertyChanged(() => NewServerAddress);
                }
            }
        }

        public ButtonCommand AddCommand { get; }

        public ButtonCommand SaveCommand { get; }

        public ServerSettingViewModel(bool needRestart)
        {
            _needRestart = needRestart;
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            // Starts on the current default, so saving without picking another reports no change.
            SelectedServer = _systemManager.ServerConfig.DedaultServerUrl;
            AddCommand = new ButtonCommand(OnAdd, "Add");
            SaveCommand = new ButtonCommand(OnSave, "Save");
        }

        private async void OnAdd(object o)
        {
            // A null entry is treated as empty; it passes the space check and is handed on to
            // AddServerAddress.
            var address = NewServerAddress ?? string.Empty;
            // Only the space check is made here. For example, "host 1" is refused without any
            // network call; every other check happens in AddServerAddress, whose result picks the
            // hint.
            if (address.Contains(" "))
            {
                _uiManager.ShowHintMessage("InvalidServer");
                return;
            }

            AddCommand.IsEnabled = false;
            try
            {
                // Adding resolves the host and waits for the main dispatcher, so it runs off it.
                var result = await Task.Run(() => _systemManager.ServerConfig.AddServerAddress(address));
                switch (result)
                {
                    case AddServerResult.Exist:
                        _uiManager.ShowHintMessage("ServerExist");
                        break;
                    case AddServerResult.WrongFormat:
                        _uiManager.ShowHintMessage("CheckServerAddress");
                        break;
                    case AddServerResult.ConnectFailed:
                        _uiManager.ShowHintMessage("ConnectServerFailed");
                        break;
                    case AddServerResult.Success:
                        // Selects the new entry by exact address match. If none matches,
                        // SelectedServer becomes null, which a later save treats as no change.
                        SelectedServer = ServerUrls.FirstOrDefault(s => s.ServerAddress == address);
                        NewServerAddress = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Add server failed {ex}");
            }
            finally
            {
                AddCommand.IsEnabled = true;
            }
        }

        private async void OnSave(object o)
        {
            var config = _systemManager.ServerConfig;
            // Compares references, so only a different ServerUrlItem instance counts as a change.
            // A null selection is handled the same way.
            if (SelectedServer == null || SelectedServer == config.DedaultServerUrl)
            {
                _uiManager.ShowHintMessage("ServerHasNoChange");
                ServerChanged?.Invoke(this, EventArgs.Empty);
                return;
            }

            SaveCommand.IsEnabled = false;
            try
            {
                // Copied to a local before Task.Run, so the pool thread stores the server picked
                // at the click even if SelectedServer changes meanwhile.
                var server = SelectedServer;
                await Task.Run(() =>
                {
                    config.DedaultServerUrl = server;
                    _systemManager.SaveUserCommonSetting();
                    // The address and port are read after the new default is saved, so the new
                    // leaf connects to the chosen server.
                    AppManager.Instance.GetManager<IvCloudClientManager>().TryResetClientLeaf();
                });
                // The restart is requested only after the save and leaf reset have finished, and
                // ServerChanged follows it.
                if (_needRestart)
                {
                    AppManager.Instance.GetManager<IPlatformManager>().ApplicationRestart();
                }
                ServerChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // A failure in saving or resetting is only logged; ServerChanged is then not
                // raised.
                Logger.WriteLineError($"Save server setting failed {ex}");
            }
            finally
            {
                SaveCommand.IsEnabled = true;
            }
        }
    }
}
