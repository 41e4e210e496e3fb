/*
 * Address view model for a user record with profile fields. The constructor sets the avatar,
 * falling back to the default user avatar when none is given, and sets the display name from the
 * record's Name. ActualName is chosen as the first non-blank of FullName, NickName and Name, and
 * Hospital, Region and Phone are copied as they are. The update methods let callers refresh the
 * avatar and display name later, and a tap opens a contact profile page.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    ///     云端查找联系人地址类
    /// </summary>
    public class FindUserAddressViewModel : AddressViewModelBase<LocalUserAddress>
    {
        #region data
        private string _actualName;
        private string _hospital;
        private string _region;
        private string _phone;
        #endregion

        #region property
        public string ActualName
        {
            get => _actualName;
            protected set
            {
                _actualName = value;
                OnPropertyChanged(() => DisplayName);
            }
        }

        public string Hospital
        {
            get => _hospital;
            protected set
            {
                _hospital = value;
                OnPropertyChanged(() => Hospital);
            }
        }

        public string Region
        {
            get => _region;
            protected set
            {
                _region = value;
                OnPropertyChanged(() => Region);
            }
        }

        public string Phone
        {
            get => _phone;
            protected set
            {
                _phone = value;
                OnPropertyChanged(() => Phone);
            }
        }

        #endregion


        #region methods

        /// <summary>
        ///     构造函数
        /// </summary>
        public FindUserAddressViewModel(LocalUserAddress address) : base(address)
        {
            // A null or empty avatar is replaced by the default user avatar before the first
            // display.
            SetUserAvatar(address.SmallAvatar);
            // Goes through the base setter, so the pinyin name and catalog letter are computed
            // here.
            DisplayName = address.Name;
            // For example, FullName "  " and NickName "Li" give "Li", because whitespace-only
            // values are skipped.
            ActualName = GetActualName(address);
            Hospital = address.Hospital;
            Region = address.Region;
            Phone = address.Phone;
        }

        /// <summary>
        /// 获取实名制，优先级 fullname > nickname > name
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private string GetActualName(LocalUserAddress address)
        {
            if (!string.IsNullOrWhiteSpace(address.FullName))
            {
                return address.FullName;
            }
            if (!string.IsNullOrWhiteSpace(address.NickName))
            {
                return address.NickName;
            }
            // Name is returned as the last fallback even if it is null or blank.
            return address.Name;
         }

        /// <summary>
        ///     更新头像
        /// </summary>
        /// <param name="smallAvatar"></param>
        public void UpdateUserAvatar(byte[] smallAvatar)
        {
            SetUserAvatar(smallAvatar);
        }
        /// <summary>
        ///     更新昵称
        /// </summary>
        /// <param name="displayName"></param>
        public void UpdateDisplayName(string displayName)
        {
            // The base setter recomputes the pinyin name and catalog, so the item can move to
            // another letter group.
            DisplayName = displayName;
        }

        /// <summary>
        ///     设置联系人的头像
        /// </summary>
        private void SetUserAvatar(byte[] smallAvatar)
        {
            // Both a null array and a zero-length array count as no avatar.
            if (smallAvatar == null || smallAvatar.Length == 0)
            {
                Icon = LoadImageHelper.LoadDefaultUserAvatar();
            }
            else
            {
                Icon = smallAvatar;
            }
        }

        /// <summary>
        ///     覆盖方法
        /// </summary>
        protected override async void OnTouchCommandExecute(object obj)
        {
            // Passes the current Id, DisplayName and Icon, so any earlier updates are reflected on
            // the profile page.
            await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IContactProfilePageViewModel>(new ContactProfilePageViewModel(Id, DisplayName, Icon));
        }

        #endregion
    }
}
