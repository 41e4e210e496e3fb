/*
 * Abstract base for pages that list terminals. It keeps an ObservableCollection of
 * TerminalViewModel in step with ILiveUSManager's TerminalsChanged, TerminalsAdd and
 * TerminalsRemove events, and changes to the collection are made through the main dispatcher. A
 * refresh can come from the refresh command, a search or an account relogin. Each one sets
 * IsTerminalRefreshing and asks the manager to reload through RefreshTerminalsAsync. While that
 * flag is set, the next TerminalsChanged clears the list before adding its page.
 * FinishUpdateTerminals then raises TerminalsUpdated and clears the flag. Paging uses PageIndex
 * and PageSize, and DoDispose removes all five event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    /// <summary>
    /// Class TerminalsBaseViewModel.
    /// </summary>
    public abstract class TerminalsBaseViewModel : BasePageViewModel, ISearchViewModel
    {
        protected readonly ILiveUSManager LiveUsManager;

        /// <summary>
        /// Terminals.
        /// </summary>
        public ObservableCollection<TerminalViewModel> Terminals { get; protected set; }

        /// <summary>
        /// RefreshTerminalsCommand.
        /// </summary>
        public ICommand RefreshTerminalsCommand { get; }

        /// <summary>
        /// ShowMoreCommand.
        /// </summary>
        public ButtonCommand ShowMoreCommand { get; }

        /// <summary>
        /// SearchViewModel.
        /// </summary>
        public PrimarySearchBarViewModel SearchViewModel { get; }

        /// <summary>
        /// TerminalsUpdated.
        /// </summary>
        public event EventHandler TerminalsUpdated;

        /// <summary>
        /// TerminalsRefreshed.
        /// </summary>
        public event EventHandler<bool> TerminalsRefreshed;

        private readonly IvCloudClientManager _clientManager;
        protected readonly IPlatformManager PlatformManager;

        /// <summary>
        /// Set when a refresh starts. It makes the next TerminalsChanged replace the list instead
        /// of appending, and it blocks show-more and, off PC, the refresh command.
        /// </summary>
        protected bool IsTerminalRefreshing;
        /// <summary>
        /// One-based index of the last page requested; a refresh resets it to 1.
        /// </summary>
        protected int PageIndex = 1;
        protected int PageSize = 30;

        protected TerminalsBaseViewModel()
        {
            Terminals = new ObservableCollection<TerminalViewModel>();

            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();

            LiveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
            LiveUsManager.TerminalsChanged += OnTerminalsChanged;
            LiveUsManager.TerminalsAdd += OnTerminalsAdd;
            LiveUsManager.TerminalsRemove += OnTerminalsRemove;

            _clientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _clientManager.AccountRelogining += OnAccountRelogining;
            _clientManager.AccountRelogin += OnAccountRelogin;

            RefreshTerminalsCommand = new ButtonCommand(OnExecuteRefreshTerminalsCommand, String.Empty, CanRefresh);
            SearchViewModel = new PrimarySearchBarViewModel(OnSearchTerminals);
            ShowMoreCommand = new ButtonCommand(OnShowMore, String.Empty, null);
        }

        /// <summary>
        /// On PC the refresh command is always enabled. On other platforms it is disabled while a
        /// refresh is in progress.
        /// </summary>
        private bool CanRefresh(object arg)
        {
            if (PlatformManager.OSType == OSType.PC) return true;

            return !IsTerminalRefreshing;
        }

        /// <summary>
        /// Requests the next page on a worker thread, but not during a refresh, while busy, or
        /// while the list is empty. PageIndex is replaced by the value the manager returns. For
        /// example, with PageIndex 1 it asks for page 2 with 30 items.
        /// </summary>
        private void OnShowMore(object obj)
        {
            if (IsTerminalRefreshing || IsBusy || Terminals.Count == 0) return;

            Task.Run(() =>
            {
                PageIndex = LiveUsManager.ShowMoreTerminals(PageIndex + 1, PageSize);
            });
        }

        public void OnTerminalsChanged(object sender, int pageIndex)
        {
            PlatformManager.MainDispatcher.Invoke(() =>
            {
                try
                {
                    // IsBusy is set and a pending refresh clears the list on the dispatcher before
                    // any items are added, so refreshed results never mix with old ones.
                    IsBusy = true;

                    if (IsTerminalRefreshing)
                    {
                        Terminals.Clear();
                        PageIndex = 1;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Terminals.Clear ex:{ex}");
                }
            });

            try
            {
                // Takes the slice of the manager's full list for the given page. For example,
                // pageIndex 3 with PageSize 30 skips 60 items and takes items 60 to 89.
                var items = LiveUsManager.Terminals.Skip((pageIndex - 1) * PageSize).Take(PageSize).ToList();

                var terminalIds = Terminals.Select(c => c.Id).ToList();
                // Terminals whose id is already listed are skipped, so a page that is delivered
                // again adds no duplicates.
                foreach (var terminal in items.Where(c => !terminalIds.Contains(c.Id)).ToList())
                {
                    PlatformManager.MainDispatcher.Invoke(() =>
                    {
                        try
                        {
                            Terminals.Add(new TerminalViewModel(terminal, false));
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLineError($"Terminals.Add ex:{ex}");
                        }
                    });
                }
            }
            finally
            {
                // Runs even if the slicing fails, so TerminalsUpdated is always raised, the
                // refresh flag is cleared and IsBusy is reset.
                FinishUpdateTerminals();

                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        public void OnTerminalsAdd(object sender, TerminalInfo terminalInfo)
        {
            try
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    try
                    {
                        // The new item is inserted at an index equal to the number of online
                        // items. For example, with 4 online items out of 10 it goes to index 4,
                        // which places it after the online block when online items are at the
                        // front.
                        Terminals.Insert(Terminals.Count(t => t.IsTerminalOnline), new TerminalViewModel(terminalInfo, false));
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLineError($"Terminals.Insert ex:{ex}");
                    }
                });
            }
            finally
            {
                FinishUpdateTerminals();

                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        public void OnTerminalsRemove(object sender, TerminalInfo terminalInfo)
        {
            try
            {
                // The item is matched by id. If no item matches, nothing is removed, but the
                // finally block still raises TerminalsUpdated and resets IsBusy.
                var removeTerminal = Terminals.FirstOrDefault(t => t.Id == terminalInfo.Id);
                if (removeTerminal != null)
                {
                    PlatformManager.MainDispatcher.Invoke(() =>
                    {
                        try
                        {
                            Terminals.Remove(removeTerminal);
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLineError($"Terminals.Remove ex:{ex}");
                        }
                    });
                }
            }
            finally
            {
                FinishUpdateTerminals();

                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Raises TerminalsUpdated before clearing the flag, so handlers still see
        /// IsTerminalRefreshing as true. An override that skips the base call leaves the flag set,
        /// and the next TerminalsChanged would clear the list again.
        /// </summary>
        protected virtual void FinishUpdateTerminals()
        {
            TerminalsUpdated?.Invoke(this, EventArgs.Empty);

            IsTerminalRefreshing = false;
        }

        private void OnAccountRelogin(object sender, EventArgs e)
        {
            // After a relogin the list is refreshed in full; the argument is not read by the
            // handler.
            OnExecuteRefreshTerminalsCommand(true);
        }

        private void OnAccountRelogining(object sender, EventArgs e)
        {
            // While the account is logging in again, every item is shown as offline until a
            // refresh replaces the data.
            foreach (var terminal in Terminals)
            {
                terminal.IsTerminalOnline = false;
            }
        }

        protected void OnExecuteRefreshTerminalsCommand(object obj)
        {
            // The flag is set synchronously before the background task starts. This lets
            // CanRefresh report false at once and makes a TerminalsChanged arriving during the
            // reload clear the list.
            IsTerminalRefreshing = true;

            Task.Run(async () =>
            {
                try
                {
                    PlatformManager.MainDispatcher.Invoke(() =>
                    {
                        IsBusy = true;
                    });

                    // IsBusy is set and cleared through the dispatcher because this code runs on a
                    // worker thread. Exceptions are logged so the task never faults silently.
                    await RefreshTerminalsAsync(true);
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"OnExecuteRefreshTerminalsCommand ex:{ex}");
                }
                finally
                {
                    PlatformManager.MainDispatcher.Invoke(() =>
                    {
                        IsBusy = false;
                    });
                }
            });
        }

        protected async void OnSearchTerminals()
        {
            try
            {
                // A search is ignored while busy. Otherwise it marks the page busy and refreshing
                // on the calling thread before reloading.
                if (IsBusy) return;

                IsBusy = true;
                IsTerminalRefreshing = true;

                await RefreshTerminalsAsync(true);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"OnSearchTerminals ex:{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task RefreshTerminalsAsync(bool forceRefresh)
        {
            try
            {
                // Resets paging and raises TerminalsRefreshed with true before the reload begins.
                PageIndex = 1;
                TerminalsRefreshed?.Invoke(this, true);

                // The search bar stays disabled during the server call, and the finally block
                // re-enables it on both success and failure.
                SearchViewModel.IsEnabled = false;

                var searchBarText = string.Empty;
                // A null search text is sent as an empty string.
                if (!string.IsNullOrEmpty(SearchViewModel.SearchBarText))
                {
                    searchBarText = SearchViewModel.SearchBarText;
                }

                var refreshSucceed = await LiveUsManager.RefreshTerminalsAsync(searchBarText, forceRefresh);
                // A false result from the manager shows a hint to the user and leaves the current
                // list unchanged here.
                if (!refreshSucceed)
                {
                    AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("CanNotGetUSListFromServer");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"RefreshTerminals ex:{ex}");
            }
            finally
            {
                SearchViewModel.IsEnabled = true;
            }
        }

        protected override void DoDispose()
        {
            // Detaches from the client and live-US managers before clearing the list, so no later
            // event can add items to this disposed page.
            _clientManager.AccountRelogining -= OnAccountRelogining;
            _clientManager.AccountRelogin -= OnAccountRelogin;

            LiveUsManager.TerminalsChanged -= OnTerminalsChanged;
            LiveUsManager.TerminalsAdd -= OnTerminalsAdd;
            LiveUsManager.TerminalsRemove -= OnTerminalsRemove;

            Terminals.Clear();
        }
    }
}
