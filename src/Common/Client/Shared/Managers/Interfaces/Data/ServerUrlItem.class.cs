/*
 * Immutable entry for one selectable server: its name, its address text with an optional ":port",
 * and a custom flag. ServerAddressConfig sets that flag to false for servers loaded in its
 * constructor.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class ServerUrlItem
    {
        public string ServerName { get; }

        public string ServerAddress { get; }

        public bool IsCustomServer { get; }

        public ServerUrlItem(string serverName,string serverAddress, bool isCustomServer)
        {
            ServerName = serverName;
            ServerAddress = serverAddress;
            IsCustomServer = isCustomServer;
        }
    }
}
