/*
 * Mirrors the live manager's terminal list into a bindable collection and lets the user pick one
 * terminal. The constructor subscribes to the manager's TerminalsChanged event and runs a first
 * reload. Every event after that runs another reload. Each reload builds item view models on a
 * background task and pushes them into Terminals through the main dispatcher. The refresh command
 * only asks the manager to refresh; Terminals itself changes only through ReloadTerminals. Picking
 * an online terminal closes the page and raises TerminalSelected. DoDispose removes the event
 * subscription.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
    using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

    internal class ChooseTerminalPageViewModel : BasePageViewModel,  IChooseTerminalPageViewModel
    {
        private readonly ILiveUSManager _liveManager;
        private readonly IPlatformManager _platformManager;

        /// <summary>
        /// Raised only from the SelectedTerminal setter, after the close request, and only for a
        /// terminal that reports itself online.
        /// </summary>
        public event EventHandler<TerminalItemViewModel> TerminalSelected;

        public ObservableCollection<TerminalItemViewModel> Terminals { get; private set; }

        private TerminalItemViewModel _selectedTerminal;

        /// <summary>
        /// Serializes background reloads, so that two reloads (for example the constructor's and
        /// one from TerminalsChanged) cannot interleave their Clear and Add steps on Terminals.
        /// </summary>
        private readonly object _reloadLock = new object();

        public TerminalItemViewModel SelectedTerminal
        {
            get
            {
                return _selectedTerminal;
            }
            set
            {
                // Re-selecting the same item returns early, so the close request and
                // TerminalSelected are not repeated.
                if (value == _selectedTerminal)
                {
                    return;
                }

                _selectedTerminal = value;
                OnPropertyChanged(nameof(SelectedTerminal));

                // An offline or null selection is still stored and announced, but the page stays
                // open and no event is raised.
                if (_selectedTerminal != null && _selectedTerminal.IsTerminalOnline)
                {
                    this.OnClosedRequest();

                    this.TerminalSelected?.Invoke(this, _selectedTerminal);
                }
            }
        }

        public ICommand RefreshTerminalsCommand { get; }

        public string Title { get; }

        public ChooseTerminalPageViewModel()
        {
            this.Title = TranslateHelper.Translate("DeviceList");
            this._liveManager = AppManager.Instance.GetManager<ILiveUSManager>();
            this._platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            this.RefreshTerminalsCommand = new RelayCommand(this.OnRefreshCommandExecute);

            // The handler is attached before the first reload, so a change arriving meanwhile
            // queues a second reload behind the lock rather than being missed.
            this._liveManager.TerminalsChanged += Terminals_Changed;

            this.Terminals = new ObservableCollection<TerminalItemViewModel>();
            this.ReloadTerminals();
        }

        private void Terminals_Changed(object sender, int pageIndex)
        {
            try
            {
                // Only starting the reload runs inside this try; a failure there is logged instead
                // of reaching whoever raised the event.
                this.ReloadTerminals();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ChooseTerminalPageViewModel OnTerminalsChanged Exception: {ex}");
            }
        }

        private async void OnRefreshCommandExecute()
        {
            try
            {
                this.IsBusy = true;
                // IsBusy stays true until this await completes, and the finally clears it even if
                // the refresh throws.
                await this._liveManager.RefreshTerminalsAsync(string.Empty, false);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private void ReloadTerminals()
        {
            Task.Run(() =>
            {
                lock (this._reloadLock)
                {
                    // Takes a snapshot of the manager's terminals inside the lock, wrapping each
                    // one in a new item view model.
                    var terminals = this._liveManager.Terminals.Select(m =>
                        {
                            return new TerminalItemViewModel(m);
                        })
                        .ToList();

                    // An empty snapshot leaves Terminals as it is, so the previously shown items
                    // stay on screen.
                    if (terminals.Any())
                    {
                        this._platformManager.MainDispatcher.Invoke(() =>
                        {
                            this.Terminals.Clear();
                        });

                        // Each item is added in its own dispatcher call, followed by a 10 ms pause
                        // on the background thread. With 3 terminals that means one Clear call,
                        // then 3 Add calls spread over about 30 ms, so items appear one at a time.
                        foreach (var item in terminals)
                        {
                            this._platformManager.MainDispatcher.Invoke(() =>
                            {
                                this.Terminals.Add(item);
                            });

                            Thread.Sleep(10);
                        }
                    }
                }
            });
        }

        protected override void DoDispose()
        {
            // Detaching here stops the manager from calling back into a disposed view model.
            this._liveManager.TerminalsChanged -= Terminals_Changed;

            base.DoDispose();
        }
    }
}
