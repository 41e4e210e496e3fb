/*
 * Wraps a local user address as a list entry showing that user's avatar and display name. Touching
 * the entry asks the UI manager to open a contact profile page built from the entry's Id, name and
 * icon.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// A contact in a list, under the name it is shown by; touching it opens the contact's
    /// profile.
    /// </summary>
    public class UserAddressViewModel : AddressViewModelBase<LocalUserAddress>
    {
        public UserAddressViewModel(LocalUserAddress address, Func<bool> checkFunc = null) : base(address, checkFunc)
        {
            // An avatar that is null or has zero length counts as missing, so the default user
            // avatar is loaded instead.
            Icon = address.SmallAvatar != null && address.SmallAvatar.Length > 0 ? address.SmallAvatar : LoadImageHelper.LoadDefaultUserAvatar();
            DisplayName = address.DisplayName;
        }

        protected override async void OnTouchCommandExecute(object obj)
        {
            await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IContactProfilePageViewModel>(new ContactProfilePageViewModel(Id, DisplayName, Icon));
        }
    }
}
