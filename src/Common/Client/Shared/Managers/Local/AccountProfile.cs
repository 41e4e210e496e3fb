using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// An account that signed in on this computer: its name, the saved password and the sign-in
    /// choices, and which process signed it in last.
    /// </summary>
    public class AccountProfile
    {
        public int ProcessId { get; set; }

        public string AccountId { get; set; }

        public string AccountName { get; set; }

        public string AccountPassord { get; set; }

        public bool IsRememberPassword { get; set; }

        public bool AutoLogin { get; set; }

        public DateTime LoginTime { get; set; }
    }
}
