/*
 * Sends an exam record to every address the user checked on the share page, with one
 * message-manager call per address, then asks the page to close. Nothing is sent while the cloud
 * client is disconnected.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    internal class ShareExamRecordToFriendsPageViewModel : ShareBasePageViewModel, IShareExamRecordToFriendsPageViewModel
    {
        private readonly ShareExamRecordMessageParameter _shareExamRecordMessageParameter;

        public ShareExamRecordToFriendsPageViewModel(ShareExamRecordMessageParameter shareExamRecordMessageParameter)
        {
            _shareExamRecordMessageParameter = shareExamRecordMessageParameter;
        }

        protected override void OnExecuteSend(object o)
        {
            // When the cloud client is offline, a hint is shown and the page stays open so the
            // user can try again; no message is sent.
            if (AppManager.Instance.GetManager<IvCloudClientManager>().IsConnected == false)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("NetWarn");
                return;
            }
            if (CheckedAddresses.Any())
            {
                var messageManager = AppManager.Instance.GetManager<IMessageManager>();
                // Each checked address gets its own ShareContext, and every one carries the same
                // record parameter.
                foreach (var addressViewModel in CheckedAddresses)
                {
                    messageManager.ShareMessage(new ShareContext(addressViewModel.GetAddress(), _shareExamRecordMessageParameter));
                }
            }
            // Close is requested even when no address was checked.
            OnClosedRequest();
        }
    }
}
