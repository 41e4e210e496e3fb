/*
 * Holds one incoming live talking and closes its page through OnClosedRequest in three cases:
 * after accepting, after rejecting, or when a cancel arrives for the same chat table. Accept and
 * reject await the manager before closing, so the page stays open while the request runs. The
 * cancel subscription made in the constructor is removed in DoDispose.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The page telling the user that a live talking came in: accepting joins the talk, rejecting
    /// ends it; the page closes either way, and when the caller cancels.
    /// </summary>
    public class LiveTalkingReceieverPageViewModel : BasePageViewModel, ILiveTalkingReceieverPageViewModel
    {
        private readonly ILiveTalkingManager _liveTalkingManager;

        public LiveTalkingInfo LiveTalkingInfo { get; }

        public ButtonCommand AcceptCommand { get; }

        public ButtonCommand RejectCommand { get; }

        public LiveTalkingReceieverPageViewModel(LiveTalkingInfo liveTalkingInfo)
        {
            LiveTalkingInfo = liveTalkingInfo;
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            _liveTalkingManager.CancelLiveTalkingReceived += OnCancelLiveTalkingReceived;
            AcceptCommand = new ButtonCommand(OnAccept, "Accept");
            RejectCommand = new ButtonCommand(OnReject, "Reject");
        }

        /// <summary>
        /// An async void handler; if AcceptLiveTalking throws, the close request is never reached.
        /// </summary>
        private async void OnAccept(object obj)
        {
            await _liveTalkingManager.AcceptLiveTalking(LiveTalkingInfo.ChatTableId);
            OnClosedRequest();
        }

        /// <summary>
        /// Same order as accepting: the reject call finishes first, then the page asks to close.
        /// </summary>
        private async void OnReject(object obj)
        {
            await _liveTalkingManager.RejectLiveTalking(LiveTalkingInfo.ChatTableId);
            OnClosedRequest();
        }

        private void OnCancelLiveTalkingReceived(object sender, string chatTableId)
        {
            // Cancels arrive for any chat table; only one that matches this talk closes the page.
            if (chatTableId == LiveTalkingInfo.ChatTableId)
            {
                OnClosedRequest();
            }
        }

        protected override void DoDispose()
        {
            _liveTalkingManager.CancelLiveTalkingReceived -= OnCancelLiveTalkingReceived;
        }
    }
}
