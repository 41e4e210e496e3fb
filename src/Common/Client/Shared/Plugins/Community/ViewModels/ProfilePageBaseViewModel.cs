using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// Base of the profile pages of a contact and of a group: send a message, delete (or leave),
    /// clear the chat's messages and add members, each run by the page's override.
    /// </summary>
    public abstract class ProfilePageBaseViewModel : BasePageViewModel
    {
        public ButtonCommand SendMessageCommand { get; }

        public ButtonCommand DeleteCommand { get; }

        public ButtonCommand ClearChatMessagesCommand { get; }

        public ButtonCommand AddMemberCommand { get; }

        protected ProfilePageBaseViewModel()
        {
            SendMessageCommand = new ButtonCommand(OnSendMessage, "SendMessage");
            DeleteCommand = new ButtonCommand(OnDeleteFriend, "Delete");
            ClearChatMessagesCommand = new ButtonCommand(OnClearChatMessages, "ClearChatMessages");
            AddMemberCommand = new ButtonCommand(OnAddMember, "AddMember");
        }

        protected abstract void OnSendMessage(object obj);

        protected abstract void OnDeleteFriend(object obj);

        protected abstract void OnClearChatMessages(object obj);

        protected abstract void OnAddMember(object o);
    }
}
