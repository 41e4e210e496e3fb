/*
 * Outcomes that ServerAddressConfig.AddServerAddress returns for an entered server address.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces
{
    public enum AddServerResult
    {
        Success,
        Exist,
        WrongFormat,
        ConnectFailed
    }
}
