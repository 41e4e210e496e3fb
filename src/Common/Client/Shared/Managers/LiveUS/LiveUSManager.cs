/*
 * Keeps a sorted list of live-capable terminals in step with the account manager, and starts and
 * stops a terminal's live video. The constructor fetches its collaborators from AppManager and
 * subscribes to three account-manager events. Each handler rebuilds the list and raises this
 * class's matching event, and disposal removes those subscriptions. Playing and closing go through
 * the cloud client's Live service, and PlayingTerminalId records which terminal is playing and
 * announces each change.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Alsaren.IUS.Common.Client;
    using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;
    using Alsaren.IUS.Common.Log;

    internal class LiveUSManager : ClientManager, ILiveUSManager
    {
        /// <summary>
        /// Holds the id of the terminal whose video is playing. It is written only through
        /// PlayingTerminalId, so listeners hear of every change.
        /// </summary>
        private string _playingTerminalId;

        public event EventHandler<string> PlayingTerminalChanged;

        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly IPlatformManager _platformManager;
        private readonly IAccountManager _accountManager;
        private readonly IMessageManager _messageManager;

        /// <summary>
        /// Replaced by a new list in each account-manager handler rather than edited in place, so
        /// Terminals returns whichever list was built last.
        /// </summary>
        private List<TerminalInfo> _terminals = new List<TerminalInfo>();
        public IReadOnlyList<TerminalInfo> Terminals => this._terminals;

        public string PlayingTerminalId
        {
            get
            {
                return this._playingTerminalId;
            }

            set
            {
                // Assigning the same id again raises nothing; only a real change reaches
                // PlayingTerminalChanged.
                if (this._playingTerminalId != value)
                {
                    this._playingTerminalId = value;
                    this.OnPlayingTerminalChanged(this.PlayingTerminalId);
                }
            }
        }

        public event EventHandler<int> TerminalsChanged;
        public event EventHandler<TerminalInfo> TerminalsAdd;
        public event EventHandler<TerminalInfo> TerminalsRemove;

        public LiveUSManager()
        {
            this._miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            this._accountManager = AppManager.Instance.GetManager<IAccountManager>();
            this._messageManager = AppManager.Instance.GetManager<IMessageManager>();
            this._platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            // These handlers are the only place the list is rebuilt, and OnDisposeManagedResource
            // undoes these subscriptions.
            this._accountManager.SearchLiveTerminalsChanged += this.OnTerminalsChanged;
            this._accountManager.SearchLiveTerminalsAdd += this.OnTerminalsAdd;
            this._accountManager.SearchLiveTerminalsRemove += this.OnTerminalsRemove;
        }

        private void OnTerminalsChanged(object sender, bool needNotify)
        {
            // Keeps terminals with SupportLive and sorts them online first, then terminal live
            // enabled, then camera live enabled, then newest CreateTime. The same query runs in
            // all three handlers, so a change to it must be made in each.
            this._terminals = this._accountManager.LiveTerminals.Where(t => t.SupportLive)
                                                                .OrderByDescending(t => t.IsOnline)
                                                                .ThenByDescending(t => t.TerminalLiveEnabled)
                                                                .ThenByDescending(t => t.CameraLiveEnabled)
                                                                .ThenByDescending(t => t.CreateTime)
                                                                .ToList();
            if (needNotify)
            {
                // The argument is a page index, so a full rebuild sends listeners back to page 1;
                // nothing is raised when needNotify is false.
                this.TerminalsChanged?.Invoke(this, 1);
            }
        }

        private void OnTerminalsAdd(object sender, TerminalInfo terminalInfo)
        {
            this._terminals = this._accountManager.LiveTerminals.Where(t => t.SupportLive)
                                                               .OrderByDescending(t => t.IsOnline)
                                                               .ThenByDescending(t => t.TerminalLiveEnabled)
                                                               .ThenByDescending(t => t.CameraLiveEnabled)
                                                               .ThenByDescending(t => t.CreateTime)
                                                               .ToList();
            this.TerminalsAdd?.Invoke(this, terminalInfo);
        }

        private void OnTerminalsRemove(object sender, TerminalInfo terminalInfo)
        {
            this._terminals = this._accountManager.LiveTerminals.Where(t => t.SupportLive)
                                                               .OrderByDescending(t => t.IsOnline)
                                                               .ThenByDescending(t => t.TerminalLiveEnabled)
                                                               .ThenByDescending(t => t.CameraLiveEnabled)
                                                               .ThenByDescending(t => t.CreateTime)
                                                               .ToList();

            this.TerminalsRemove?.Invoke(this, terminalInfo);
        }

        public async Task<byte[]> GetCoverImage(string fileToken, bool isThumb)
        {
            return await this._accountManager.GetCoverImageAsync(fileToken, isThumb);
        }

        public async Task<bool> RefreshTerminalsAsync(string searchWord, bool changed = false)
        {
            return await this._accountManager.RefreshTerminalsAsync(searchWord, changed);
        }

        public void ShareTerminalVideo(ISharedTarget sharedTarget, string text, string terminalId)
        {
            // The lookup uses the filtered list, so an id that lacks SupportLive or is unknown
            // makes this return without sharing anything.
            var terminal = this._terminals.FirstOrDefault(x => x.Id == terminalId);
            if (terminal != null)
            {
                this._messageManager.ShareMessage(new ShareContext(sharedTarget, new ShareLiveMessageParameter(text, terminalId, terminal.TerminalDisplayName)));
            }
        }

        public PlayTerminalVideoResult PlayTerminalVideo(string terminalId)
        {
            // The audio queue is started before the status check, so it is running even when the
            // call below reports the terminal offline.
            AutoPlayAudioQueue.Instance.Start();

            var data = this._miviVelClientManager.Live.PlayTerminal(terminalId, this._platformManager.LoginSource);
            // Only the Offline status counts as failure. Any other status yields an Online result
            // carrying the returned data, and only that path updates PlayingTerminalId.
            if (data.TerminalStatus == Protocol.Messages.Client.Live.TerminalOnlineStatus.Offline)
            {
                Logger.WriteLineWarn($"Terminal Id: {terminalId} is offline");
                return new PlayTerminalVideoResult(Protocol.Messages.Client.Live.TerminalOnlineStatus.Offline, false, null);
            }

            this.PlayingTerminalId = terminalId;
            return new PlayTerminalVideoResult(Protocol.Messages.Client.Live.TerminalOnlineStatus.Online, true, data);
        }

        public void CloseTerminalVideo(string terminalId)
        {
            try
            {
                // A null or empty id skips the service calls, but the finally block below still
                // runs.
                if (string.IsNullOrEmpty(terminalId))
                {
                    return;
                }

                AutoPlayAudioQueue.Instance.Cancel();
                this._miviVelClientManager.Live.CloseLiveVideo(terminalId, this._platformManager.LoginSource);
            }
            catch (Exception exp)
            {
                // Failures to cancel audio or close the stream are logged and swallowed rather
                // than passed to the caller.
                Logger.WriteLineError($"Close Live Video Exception:{exp}");
            }
            finally
            {
                // Clears the playing id only when the closed terminal is the one playing, and does
                // so even after a failed close.
                if (terminalId == this.PlayingTerminalId)
                {
                    this.PlayingTerminalId = string.Empty;
                }
            }
        }

        /// <summary>
        /// Raises TerminalsChanged with pageIndex when the list holds items beyond the earlier
        /// pages; otherwise it returns pageIndex - 1 without raising. With 25 terminals and
        /// pageSize 10, page 3 tests 25 &gt; 20 and returns 3, while page 4 tests 25 &gt; 30,
        /// fails, and returns 3.
        /// </summary>
        public int ShowMoreTerminals(int pageIndex, int pageSize)
        {
            int currentPage = pageIndex;
            if (this._terminals.Count > (pageIndex - 1) * pageSize)
            {
                this.TerminalsChanged?.Invoke(this, currentPage);
            }
            else
            {
                currentPage -= 1;
            }

            return currentPage;
        }

        protected virtual void OnPlayingTerminalChanged(string e)
        {
            this.PlayingTerminalChanged?.Invoke(this, e);
        }

        protected override void OnDisposeManagedResource()
        {
            this._accountManager.SearchLiveTerminalsChanged -= this.OnTerminalsChanged;
            this._accountManager.SearchLiveTerminalsAdd -= this.OnTerminalsAdd;
            this._accountManager.SearchLiveTerminalsRemove -= this.OnTerminalsRemove;
        }
    }
}
