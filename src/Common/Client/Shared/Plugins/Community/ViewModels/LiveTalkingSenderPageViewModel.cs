/*
 * Shows an outgoing live talking for one chat table, titled with the table's name. It closes
 * through OnClosedRequest when the other side accepts, when a cancel arrives for this table, or
 * after the user cancels. Both incoming events are filtered by table id, because the manager
 * raises them for any table. The user's cancel ends the manager's current talk without naming a
 * table, and DoDispose removes both subscriptions.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The page shown while calling: it closes when the other side accepts or the talk ends;
    /// cancelling ends the talk.
    /// </summary>
    public class LiveTalkingSenderPageViewModel : BasePageViewModel, ILiveTalkingSenderPageViewModel
    {
        private readonly ILiveTalkingManager _liveTalkingManager;
        private readonly LocalChatTable _chatTable;

        public ButtonCommand CancelCommand { get; }

        public LiveTalkingSenderPageViewModel(LocalChatTable chatTable, LiveTalkingMode liveTalkingMode)
        {
            _chatTable = chatTable;
            Description = chatTable.Name;
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            _liveTalkingManager.AcceptLiveTalkingReceived += OnAcceptLiveTalkingReceived;
            _liveTalkingManager.CancelLiveTalkingReceived += OnCancelLiveTalkingReceived;
            CancelCommand = new ButtonCommand(OnCancel, "Cancel");
        }

        /// <summary>
        /// The close waits for CancelCurrentLiveTalking; if that call throws, this async void
        /// handler never reaches the close.
        /// </summary>
        private async void OnCancel(object obj)
        {
            await _liveTalkingManager.CancelCurrentLiveTalking();
            OnClosedRequest();
        }

        /// <summary>
        /// An accept for this table means the call was answered, so this calling page closes.
        /// </summary>
        private void OnAcceptLiveTalkingReceived(object sender, LiveTalkingInfo e)
        {
            if (e.ChatTableId == _chatTable.Id)
            {
                OnClosedRequest();
            }
        }

        /// <summary>
        /// A cancel for this table ends the call from the other side; cancels for other tables are
        /// ignored.
        /// </summary>
        private void OnCancelLiveTalkingReceived(object sender, string chatTableId)
        {
            if (chatTableId == _chatTable.Id)
            {
                OnClosedRequest();
            }
        }

        protected override void DoDispose()
        {
            _liveTalkingManager.AcceptLiveTalkingReceived -= OnAcceptLiveTalkingReceived;
            _liveTalkingManager.CancelLiveTalkingReceived -= OnCancelLiveTalkingReceived;
        }
    }
}
