/*
 * Wraps one TerminalInfo as a bindable list item. It exposes an online flag, model, display name,
 * avatar bytes, a combined description and commands to play or share the terminal's video. The
 * constructor gets the UI and account managers from AppManager and subscribes to the account
 * manager's TermianlInfoChanged event. Assigning CurrentTerminalInfo re-derives every displayed
 * field from the new info. Field updates from that event are applied only when the event's id
 * matches the id captured at construction. DoDispose removes the subscription, so each instance
 * must be disposed to stop receiving updates.
 */
using System;
using System.Windows.Input;

using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    /// <summary>
    /// Class TerminalViewModel.
    /// </summary>
    public class TerminalViewModel : ViewModel
    {
        private readonly IUIManager _uiManager;
        private readonly IAccountManager _accountManager;

        /// <summary>
        /// Captured once from the constructor's TerminalInfo; Id and the event filter keep using it
        /// even if CurrentTerminalInfo is later replaced.
        /// </summary>
        private readonly string _terminalId;
        private TerminalInfo _terminalInfo;
        /// <summary>
        /// CurrentTerminalInfo.
        /// </summary>
        public TerminalInfo CurrentTerminalInfo
        {
            get
            {
                return _terminalInfo;
            }
            set
            {
                // The setter stores the new info and then recomputes the bound fields through
                // OnTerminalChanged, so a replaced info refreshes the whole item.
                _terminalInfo = value;
                OnTerminalChanged();
            }
        }

        /// <summary>
        /// DisplayMenu.
        /// </summary>
        public bool DisplayMenu { get; }

        private bool _isTerminalOnline;
        /// <summary>
        /// IsTerminalOnline.
        /// </summary>
        public bool IsTerminalOnline
        {
            get
            {
                return _isTerminalOnline;
            }

            set
            {
                _isTerminalOnline = value;
                OnPropertyChanged(() => IsTerminalOnline);
            }
        }

        private byte[] _terminalAvatar;
        /// <summary>
        /// TerminalAvatar.
        /// </summary>
        public byte[] TerminalAvatar
        {
            get
            {
                return _terminalAvatar;
            }

            set
            {
                _terminalAvatar = value;
                OnPropertyChanged(() => TerminalAvatar);
            }
        }

        private string _terminalModel;
        /// <summary>
        /// TerminalModel.
        /// </summary>
        public string TerminalModel
        {
            get
            {
                return _terminalModel;
            }
            set
            {
                _terminalModel = value;
                OnPropertyChanged(() => TerminalModel);
            }
        }

        private string _terminalDisplayName;
        /// <summary>
        /// TerminalDisplayName.
        /// </summary>
        public string TerminalDisplayName
        {
            get
            {
                return _terminalDisplayName;
            }
            set
            {
                _terminalDisplayName = value;
                OnPropertyChanged(() => TerminalDisplayName);
            }
        }

        /// <summary>
        /// TerminalDescription.
        /// </summary>
        public string TerminalDescription
        {
            get
            {
                // Computed on every read from the two backing fields. For example, "Lab A" and
                // "X1" give "Lab A (X1)", only "X1" gives "X1", and two empty values give an empty
                // string.
                if (!string.IsNullOrEmpty(_terminalDisplayName) && !string.IsNullOrEmpty(_terminalModel))
                    return $"{_terminalDisplayName} ({_terminalModel})";
                else if (!string.IsNullOrEmpty(_terminalDisplayName))
                    return _terminalDisplayName;
                else if (!string.IsNullOrEmpty(_terminalModel))
                    return _terminalModel;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// ShareVideoCommand.
        /// </summary>
        public ICommand ShareVideoCommand { get; }
        /// <summary>
        /// PlayVideoCommand.
        /// </summary>
        public ICommand PlayVideoCommand { get; }

        public string Id => _terminalId;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TerminalViewModel(TerminalInfo terminalInfo, bool displayMenu)
        {
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _accountManager.TermianlInfoChanged += OnTermianlInfoChanged;

            _terminalId = terminalInfo.Id;
            CurrentTerminalInfo = terminalInfo;
            DisplayMenu = displayMenu;
            // A terminal counts as online only if it reports online and at least one live mode is
            // enabled. For example, IsOnline true, TerminalLiveEnabled false and CameraLiveEnabled
            // true gives true, while IsOnline false always gives false.
            IsTerminalOnline = terminalInfo.IsOnline && (terminalInfo.TerminalLiveEnabled || terminalInfo.CameraLiveEnabled);
            TerminalModel = terminalInfo.Model;
            TerminalDisplayName = terminalInfo.TerminalDisplayName;
            SetTerminalAvatar(terminalInfo);

            PlayVideoCommand = new RelayCommand(PlayVideo);
            ShareVideoCommand = new RelayCommand(ShareVideo);
        }

        private void OnTerminalChanged()
        {
            IsTerminalOnline = _terminalInfo.IsOnline && (_terminalInfo.TerminalLiveEnabled || _terminalInfo.CameraLiveEnabled);
            TerminalModel = _terminalInfo.Model;
            TerminalDisplayName = _terminalInfo.TerminalDisplayName;
            SetTerminalAvatar(_terminalInfo);
        }

        /// <summary>
        /// Handles account-wide terminal updates. It ignores events for other terminal ids and
        /// applies a matching event to this item without replacing CurrentTerminalInfo.
        /// </summary>
        private void OnTermianlInfoChanged(object sender, TerminalInfoChangedArgs e)
        {
            if (_terminalId == e.TerminalId)
            {
                // The description is written into the existing info object, so OnTerminalChanged
                // does not run. The display name is then copied back from that info into the bound
                // property.
                CurrentTerminalInfo.Description = e.Description;
                TerminalDisplayName = CurrentTerminalInfo.TerminalDisplayName;
                // A non-empty recommended poster name takes priority over the event's image items.
                if (!string.IsNullOrEmpty(e.RecommendedPosterName))
                {
                    TerminalAvatar = LoadImageHelper.LoadImageBytes(e.RecommendedPosterName, false);
                }
                else
                {
                    foreach (var item in e.Items)
                    {
                        // The first Small image wins and ends the handler. If no item is Small,
                        // the avatar keeps its previous value.
                        if (item.IamgeType == CoverIamgeType.Small)
                        {
                            TerminalAvatar = item.ImageData;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the avatar in one of three ways. A blank or whitespace FileToken gives the
        /// default avatar. A recommended poster is loaded locally by its token. Any other token is
        /// fetched through ILiveUSManager.GetCoverImage. The caller does not wait, so in the third
        /// case the avatar is set after the await completes.
        /// </summary>
        private async void SetTerminalAvatar(TerminalInfo terminalInfo)
        {
            if (string.IsNullOrWhiteSpace(terminalInfo.FileToken))
            {
                TerminalAvatar = LoadImageHelper.LoadDefaultTerminalAvatar();
            }
            else if (terminalInfo.IsRecommendedPoster)
            {
                TerminalAvatar = LoadImageHelper.LoadImageBytes(terminalInfo.FileToken, false);
            }
            else
            {
                var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
                TerminalAvatar = await liveUsManager.GetCoverImage(terminalInfo.FileToken, true);
            }
        }

        /// <summary>
        /// Public entry point that uses the same three-way avatar choice as SetTerminalAvatar.
        /// Outside code can reload the avatar for a given info without assigning
        /// CurrentTerminalInfo.
        /// </summary>
        public async void LoadTerminalAvatar(TerminalInfo terminalInfo)
        {
            if (string.IsNullOrWhiteSpace(terminalInfo.FileToken))
            {
                TerminalAvatar = LoadImageHelper.LoadDefaultTerminalAvatar();
            }
            else if (terminalInfo.IsRecommendedPoster)
            {
                TerminalAvatar = LoadImageHelper.LoadImageBytes(terminalInfo.FileToken, false);
            }
            else
            {
                var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
                TerminalAvatar = await liveUsManager.GetCoverImage(terminalInfo.FileToken, true);
            }
        }

        private async void PlayVideo()
        {
            try
            {
                var clientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
                // Without a client connection a hint is shown and nothing else happens.
                if (!clientManager.IsConnected)
                {
                    _uiManager.ShowHintMessage("NetworkDisconnection");
                    return;
                }

                // Offline terminals do nothing; no page is opened and no message is shown.
                if (IsTerminalOnline)
                {
                    var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
                    var isTvSystem = AppManager.Instance.GetManager<IPlatformManager>().OSType == OSType.PC;
                    var terminalId = CurrentTerminalInfo.Id;
                    // If this terminal is already the one playing, no second live page is opened.
                    if (liveUsManager.PlayingTerminalId == terminalId)
                    {
                        return;
                    }

                    var viewmodel = new LivePageViewModel(terminalId, TerminalDisplayName, CurrentTerminalInfo);
                    // The live page is shown first, and playback is started on its view model only
                    // after ShowPageAsync completes. Any exception in these steps is caught and
                    // logged below.
                    await _uiManager.ShowPageAsync<ITerminalVideoPageViewModel>(viewmodel, isTvSystem, true, null);

                    await viewmodel.PlayTerminalVideo(terminalId);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play video error:{ex}");
            }
        }

        private async void ShareVideo()
        {
            try
            {
                // Opens the share page for this terminal's id. Failures are logged rather than
                // thrown.
                await _uiManager.ShowPageAsync<IShareTerminalsPageViewModel>(new ShareTerminalsPageViewModel(CurrentTerminalInfo.Id), false, false, null);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ShareVideo ex:{ex}");
            }
        }

        protected override void DoDispose()
        {
            base.DoDispose();

            // Unsubscribes from the account manager. Otherwise that manager keeps a reference to
            // this item and keeps applying updates after the item leaves the list.
            _accountManager.TermianlInfoChanged -= OnTermianlInfoChanged;
        }
    }
}
