/*
 * Holds a user's profile for display. The constructor creates phone, region and hospital entries
 * and an avatar, all empty. LoadContactFromServer fetches the details by id and fills them in,
 * turning the stored region code into readable names, and ClearDatas resets everything to the same
 * empty values the constructor sets.
 */
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class UserProfileViewModel : ViewModel
    {
        private readonly IContactsManager _contactsManager;

        public ContactAvatarViewModel ContactAvatarViewModel { get; }

        public KeyValueItemViewModel Phone { get; }

        public KeyValueItemViewModel Region { get; }

        public KeyValueItemViewModel Hospital { get; }

        public UserProfileViewModel()
        {
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            ContactAvatarViewModel = new ContactAvatarViewModel();
            Phone = new KeyValueItemViewModel("Phone", string.Empty);
            Region = new KeyValueItemViewModel("Region", string.Empty);
            Hospital = new KeyValueItemViewModel("Hospital", string.Empty);
            ContactAvatarViewModel.DisplayName = string.Empty;
            // An empty array rather than null, matching what ClearDatas sets.
            ContactAvatarViewModel.SmallAvatar = new byte[0];
        }
        /// <summary>
        /// async void, so callers cannot await it. If several ids are loaded in quick succession,
        /// the values are applied in the order the responses arrive.
        /// </summary>
        public async void LoadContactFromServer(string id)
        {
            var userDetail = await _contactsManager.GetUserDetailAsync(id);

            // A null result leaves whatever was shown before; nothing is cleared.
            if (userDetail == null)
            {
                return;
            }
            var localUserAddress = userDetail.LocalUserAddress;

            Phone.Value = localUserAddress.Phone;
            Region.Value = GetResionDisplayName(localUserAddress.Region);
            Hospital.Value = localUserAddress.Hospital;

            // An empty avatar array falls back to the default user avatar.
            if (localUserAddress.SmallAvatar.Any())
            {
                ContactAvatarViewModel.SmallAvatar = localUserAddress.SmallAvatar;
            }
            else
            {
                ContactAvatarViewModel.SmallAvatar = LoadImageHelper.LoadDefaultUserAvatar();
            }
            ContactAvatarViewModel.DisplayName = localUserAddress.DisplayName;
        }

        /// <summary>
        /// Resets to the same values as the constructor. The avatar gets a new empty array, which
        /// may raise a change notification even when it was already empty.
        /// </summary>
        public void ClearDatas()
        {
            Phone.Value = string.Empty;
            Region.Value = string.Empty;
            Hospital.Value = string.Empty;
            ContactAvatarViewModel.DisplayName = string.Empty;
            ContactAvatarViewModel.SmallAvatar = new byte[0];
        }

        /// <summary>
        /// Only a value with exactly three parts separated by "|" is translated; anything else is
        /// returned unchanged. For example, "X|Y|Z" becomes country|province|city when the country
        /// name matches one of the two spellings below. Any other country gives country|city, built
        /// from parts X and Z, and part Y is dropped.
        /// </summary>
        private string GetResionDisplayName(string region)
        {
            if (!string.IsNullOrEmpty(region) && region.Contains("|"))
            {
                // StringSplitOptions.None keeps empty parts, so "X||Z" still yields three parts
                // and is translated.
                var resionStrings = region.Split(new[] { "|" }, System.StringSplitOptions.None);
                if (resionStrings.Length == 3)
                {
                    var countryName = RegionHelper.GetCountryName(resionStrings[0]);
                    if (countryName == "中国" || countryName == "China")
                    {
                        var provinceName = RegionHelper.GetChinaProvinceName(resionStrings[1]);
                        var cityName = RegionHelper.GetChinaCityName(resionStrings[1], resionStrings[2]);
                        region = $"{countryName}|{provinceName}|{cityName}";
                    }
                    else
                    {
                        var cityName = RegionHelper.GetOtherCountryCityName(resionStrings[0], resionStrings[2]);
                        region = $"{countryName}|{cityName}";
                    }
                }
            }
            return region;
        }
    }
}
