using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// Asks a user to be friends, or a group to let this account join; the page closes when the
    /// request went out (or one was already waiting) and shows a hint otherwise.
    /// </summary>
    public class ApplyFriendPageViewModel : BasePageViewModel, IApplyFriendPageViewModel
    {
        private readonly string _targetId;
        private readonly bool _isGroup;

        public string ApplyMessage { get; set; }

        public ButtonCommand SendCommand { get; }

        public ApplyFriendPageViewModel(string targetId, bool isGroup, string targetName)
        {
            _targetId = targetId;
            _isGroup = isGroup;
            SendCommand = new ButtonCommand(OnSend, "Send");
        }

        private async void OnSend(object obj)
        {
            IsBusy = true;
            var result = _isGroup
                ? await AppManager.Instance.GetManager<IGroupManager>().ApplyJoinIntoGroupAsync(_targetId, ApplyMessage ?? string.Empty)
                : await AppManager.Instance.GetManager<IContactsManager>().ApplyContactAsync(_targetId, ApplyMessage ?? string.Empty);
            IsBusy = false;
            if (result.Result == ApplyResult.Success || result.Result == ApplyResult.ApplyAlreadyExist)
            {
                OnClosedRequest();
                return;
            }
            AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("ApplyFail");
        }
    }
}
