/*
 * Shows the account's display name, full name, avatar and QR code image, and keeps them in step
 * with account updates. The constructor subscribes to the account manager's update event, and
 * RemoveRegisteredEvent must be called to drop it. Each changed item in an update refreshes only
 * the matching property, reading current values from the manager. The QR image encodes the account
 * id through the encrypted-item call, together with the account name.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    public class MyQrCodePageViewModel : BasePageViewModel,IMyQrCodePageViewModel
    {
        #region Fields
        private string _displayName;
        private byte[] _avatar;
        private string _fullName;
        private byte[] _qrCodeImage;
        #endregion

        #region Properties
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }
        
        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                if (_fullName != value)
                {
                    _fullName = value;
                    OnPropertyChanged(nameof(FullName));
                }
            }
        }
        public byte[] Avatar
        {
            get
            {
                return _avatar;
            }
            set
            {
                if (_avatar != value)
                {

                    _avatar = value;
                    OnPropertyChanged(nameof(Avatar));
                }
            }
        }

        public byte[] QrCodeImage
        {
            get
            {
                return _qrCodeImage;
            }
            set
            {
                if (_qrCodeImage != value)
                {

                    _qrCodeImage = value;
                    OnPropertyChanged(nameof(QrCodeImage));
                }
            }
        }
        #endregion

        private readonly IAccountManager _accountManager;

        #region constructor
        public MyQrCodePageViewModel()
        {
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            // No property is filled here. They stay null until a caller sets them or an update
            // event arrives.
            _accountManager.AccountDetailUpdated += OnAccountDetailUpdated;
        }
        #endregion

        /// <summary>
        /// Callers must run this when the page goes away. Nothing else here removes the handler, so
        /// until then the manager keeps this view model referenced.
        /// </summary>
        public void RemoveRegisteredEvent()
        {
            _accountManager.AccountDetailUpdated -= OnAccountDetailUpdated;
        }

        #region privateMethodes
        private void OnAccountDetailUpdated(object sender, AccountDetailUpdatedArgs args)
        {
            // One event can carry several items, and each is handled in turn. A user name change
            // and an avatar change in the same event are both applied.
            foreach (var item in args.Items)
            {
                switch (item.AccountItemType)
                {
                    case AccountItemType.SmallAvatar:
                        Avatar = item.GetValue<byte[]>();
                        break;
                    case AccountItemType.NickName:
                        DisplayName = _accountManager.CurrentAccountDetail.DisplayName;
                        break;
                    case AccountItemType.UserName:
                        // A user name change rebuilds the QR image because the name is part of its
                        // payload. It also refreshes the display name.
                        QrCodeImage = GenerateQrCode(_accountManager.CurrentAccountDetail.Id, _accountManager.CurrentAccountDetail.Name);
                        DisplayName = _accountManager.CurrentAccountDetail.DisplayName;
                        break;
                    case AccountItemType.FullName:
                        FullName = _accountManager.CurrentAccountDetail.FullName;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// The id is added with AddEncryptItem and the name with AddItem. QrCodeGenerator renders
        /// the serialized parameter string into image bytes.
        /// </summary>
        public byte[] GenerateQrCode(string accountId, string accountName)
        {
            var info = new QrCodeParameter();
            info.AddEncryptItem("AccountId", accountId);
            info.AddItem("AccountName", accountName);
            return QrCodeGenerator.GenerateImage(info.SerializeToString());
        }
    }
}
