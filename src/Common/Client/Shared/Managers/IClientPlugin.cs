using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// A feature area of the client that the signed-in account may or may not have.
    /// </summary>
    public interface IClientPlugin
    {
        PluginType Type { get; }

        /// <summary>
        /// The view model the plugin brings to the main page (null when it brings none).
        /// </summary>
        IViewModel ViewModel { get; }
    }
}
