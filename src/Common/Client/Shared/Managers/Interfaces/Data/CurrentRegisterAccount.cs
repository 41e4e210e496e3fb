/*
 * Event arguments holding the account name and password of the account being registered; both are
 * fixed at construction.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class CurrentRegisterAccount:EventArgs
    {
        /// <summary>
        /// 该账号名称
        /// </summary>
        public string AccountName { get; }

        /// <summary>
        /// 该账户密码
        /// </summary>
        public string Password { get; }

        public CurrentRegisterAccount(string accountName, string password)
        {
            AccountName = accountName;
            Password = password;
        }

    }
}
