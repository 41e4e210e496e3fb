/*
 * String keys for the "my" page entries. MyPageItemDetailViewModel translates them for display and
 * switches on them to navigate.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    internal class MyPageItemConstant
    {
        public const string SystemSetting = "SystemSetting";
        public const string SystemInfo = "SystemInfo";
        public const string MyQrCode = "MyQRCode";
        public const string UltrasonicMachine = "UltrasonicMachine";
    }
}
