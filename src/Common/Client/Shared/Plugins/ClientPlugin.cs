using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins
{
    /// <summary>
    /// Base of the client plugins: a plugin type and, set by the subclass, its view model.
    /// </summary>
    public abstract class ClientPlugin : IClientPlugin
    {
        public PluginType Type { get; }

        public IViewModel ViewModel { get; protected set; }

        protected ClientPlugin(PluginType type)
        {
            Type = type;
        }
    }
}
