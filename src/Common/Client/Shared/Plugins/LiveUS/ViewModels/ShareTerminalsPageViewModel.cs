/*
 * Shares one terminal's video with every picked group and contact, sending the same message to
 * each, and then closes the page. It replaces the base send step with this share.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    using System.Linq;
    using Community.Interfaces;
    using Community.ViewModels;
    using Interfaces;
    using Managers;
    using Managers.Interfaces;
    using Alsaren.IUS.Common.Client.Interfaces;

    public class ShareTerminalsPageViewModel : ShareBasePageViewModel, IShareTerminalsPageViewModel
    {
        private readonly ILiveUSManager _liveUsManager;
        /// <summary>
        /// The terminal whose video is shared. It is fixed at construction.
        /// </summary>
        private string _terminalId;

        public ShareTerminalsPageViewModel(string terminalId)
        {
            this._terminalId = terminalId;
            this.IsDeleteStatus = false;
            this._liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
        }

        protected override void OnExecuteSend(object o)
        {
            // With no cloud connection, a hint is shown and the method returns early. The page
            // stays open and the selection is kept.
            if (!AppManager.Instance.GetManager<IvCloudClientManager>().IsConnected)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("NetWarn");
                return;
            }

            if (this.CheckedAddresses.Any())
            {
                // Users and groups go through the same share call with their own Address, so each
                // picked entry gets one share request.
                foreach (var item in this.CheckedAddresses)
                {
                    if (item is UserAddressViewModel viewMoelType)
                    {
                        this._liveUsManager.ShareTerminalVideo(viewMoelType.Address, this.LeaveMessage, this._terminalId);
                    }
                    else if (item is GroupAddressViewModel groupAdressType)
                    {
                        this._liveUsManager.ShareTerminalVideo(groupAdressType.Address, this.LeaveMessage, this._terminalId);
                    }
                }
            }

            // Reached after sharing, and also when nothing was picked, so the page closes in both
            // cases.
            this.OnClosedRequest();
        }
    }
}
