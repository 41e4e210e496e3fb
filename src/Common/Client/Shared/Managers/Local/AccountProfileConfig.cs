using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// The sign-in profiles of this computer, one item per server. AccountProfileItem is the item
    /// of ServerAddress, made when first asked for.
    /// </summary>
    public class AccountProfileConfig : IStorage
    {
        public string Id { get; set; } = nameof(AccountProfileConfig);

        public string ServerAddress { get; set; }

        public List<AccountProfileItem> AccountProfileItems { get; set; } = new List<AccountProfileItem>();

        public AccountProfileItem AccountProfileItem
        {
            get
            {
                var item = AccountProfileItems.FirstOrDefault(i => i.ServerAddress == ServerAddress);
                if (item == null)
                {
                    item = new AccountProfileItem { ServerAddress = ServerAddress };
                    AccountProfileItems.Add(item);
                }
                return item;
            }
        }

        /// <summary>
        /// Adds the account to the current server's item, or updates it when its name is there,
        /// and makes it the last sign-in.
        /// </summary>
        public void AddOrUpate(int processId, string accountId, string accountName, string password, bool isRememberPassword, bool autoLogin, string clientId)
        {
            var item = AccountProfileItem;
            item.ClientId = clientId;
            var profile = item.Profiles.FirstOrDefault(p => p.AccountName == accountName);
            if (profile == null)
            {
                profile = new AccountProfile { AccountName = accountName };
                item.Profiles.Add(profile);
            }
            profile.ProcessId = processId;
            profile.AccountId = accountId;
            profile.AccountPassord = password;
            profile.IsRememberPassword = isRememberPassword;
            profile.AutoLogin = autoLogin;
            profile.LoginTime = DateTime.Now;
        }
    }
}
