/*
 * Base for messages shown with a sender. It holds the sender's id, plus a name and an avatar that
 * can be changed later with change notification. Its touch command is wired to the virtual
 * OnTouch, which does nothing unless a subclass overrides it.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages
{
    /// <summary>
    /// A message a user sent, shown with the sender's name and avatar; touching it runs OnTouch.
    /// </summary>
    internal abstract class UserMessageBaseViewModel : ChatMessageBaseViewModel
    {
        private string _userName;
        private byte[] _userAvatar;

        public string UserId { get; }

        public string UserName
        {
            get { return _userName; }
            set
            {
                // Setting the same name again raises no notification.
                if (_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte[] UserAvatar
        {
            get { return _userAvatar; }
            set
            {
                // Compares array references, not contents, so a new array holding the same bytes
                // still notifies.
                if (_userAvatar != value)
                {
                    _userAvatar = value;
                    OnPropertyChanged();
                }
            }
        }

        public ButtonCommand TouchCommand { get; }

        protected UserMessageBaseViewModel(string tableId, string messageId, DateTime time, string userId, string userName, byte[] userAvatar)
            : base(tableId, messageId, time)
        {
            UserId = userId;
            // The constructor writes the fields directly, so no PropertyChanged is raised during
            // construction.
            _userName = userName;
            _userAvatar = userAvatar;
            // The command is bound once here; subclasses change what a touch does only by
            // overriding OnTouch.
            TouchCommand = new ButtonCommand(OnTouch);
        }

        protected virtual void OnTouch(object obj)
        {
        }
    }
}
