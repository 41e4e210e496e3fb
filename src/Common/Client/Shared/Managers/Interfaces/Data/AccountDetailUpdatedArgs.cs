/*
 * Event arguments carrying the account details that changed, exposed as the enumerable given to
 * the constructor.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class AccountDetailUpdatedArgs : EventArgs
    {
        public AccountDetailUpdatedArgs(IEnumerable<AccountDetailItem> items)
        {
            Items = items;
        }

        public IEnumerable<AccountDetailItem> Items { get; }
    }
}
