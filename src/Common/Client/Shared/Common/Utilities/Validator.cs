using System.Text.RegularExpressions;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    /// <summary>
    /// Format checks of what the user types when registering or recovering an account.
    /// </summary>
    public static class Validator
    {
        private static readonly Regex MobileRegex = new Regex(@"^1[3-9]\d{9}$");
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// A mainland mobile number: 11 digits starting with 13 to 19.
        /// </summary>
        public static bool IsMobile(string value)
        {
            return !string.IsNullOrEmpty(value) && MobileRegex.IsMatch(value);
        }

        public static bool IsEmail(string value)
        {
            return !string.IsNullOrEmpty(value) && EmailRegex.IsMatch(value);
        }
    }
}
