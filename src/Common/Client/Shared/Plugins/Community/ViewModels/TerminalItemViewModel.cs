/*
 * Wraps a TerminalInfo as a list item. The id, online state, model and display name are copied
 * once at construction, and the avatar is loaded from the file token and announced through a
 * change notification.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    class TerminalItemViewModel : ViewModel
    {
        #region Fields
        
        private byte[] _terminalAvatar;

        private TerminalInfo _terminal;
        
        #endregion

        #region Constructors

        public TerminalItemViewModel(TerminalInfo terminalInfo)
        {
            _terminal = terminalInfo;
            Id = _terminal.Id;
            // These are get-only snapshots; later changes to the TerminalInfo object are not
            // reflected.
            IsTerminalOnline = _terminal.IsOnline;
            TerminalModel = _terminal.Model;
            // SetTerminalAvatar is async void, so the constructor does not wait for it. On the
            // cover-image path, the picture appears later through TerminalAvatar's notification.
            SetTerminalAvatar(_terminal.FileToken);
            TerminalDisplayName = _terminal.TerminalDisplayName;
        }
        #endregion

        #region Properties

        public string Id { get; }

        public bool IsTerminalOnline { get; }

        public byte[] TerminalAvatar
        {
            get
            {
                return _terminalAvatar;
            }
            set
            {
                // Arrays are compared by reference, so a new array with the same content still
                // raises a notification.
                if (_terminalAvatar != value)
                {
                    _terminalAvatar = value;
                    OnPropertyChanged(nameof(TerminalAvatar));
                }
            }
        }

        public string TerminalModel { get; }

        public string TerminalDisplayName { get; }

        #endregion
        
        #region Implemented Methods
        private async void SetTerminalAvatar(string fileToken)
        {
            // A blank token uses the default terminal avatar. A recommended poster is loaded
            // through LoadImageHelper. Any other token is fetched with the live manager's
            // GetCoverImage and awaited.
            if (string.IsNullOrWhiteSpace(fileToken))
            {
                TerminalAvatar = LoadImageHelper.LoadDefaultTerminalAvatar();
            }
            else if (_terminal.IsRecommendedPoster)
            {
				TerminalAvatar = LoadImageHelper.LoadImageBytes(fileToken, false);
			}
            else
            {
                TerminalAvatar =
                    await
                        AppManager.Instance.GetManager<ILiveUSManager>().GetCoverImage(fileToken, true);
            }
        }

        #endregion
    }
}
