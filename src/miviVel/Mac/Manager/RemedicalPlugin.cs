/*
 * Plugin object that PlatformManager's registered factory creates for PluginType.Remedical.
 */
using Alsaren.miviVel.Common.Client.Shared.Plugins;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace miviVel.Mac.Manager
{
    public sealed class RemedicalPlugin : ClientPlugin
    {
        public RemedicalPlugin() : base(PluginType.Remedical)
        {
        }
    }
}
