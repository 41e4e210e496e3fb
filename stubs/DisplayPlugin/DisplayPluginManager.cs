// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
namespace DisplayPlugin.Common.Client.Shared.Managers.DisplayPlugin
{
    /// <summary>
    /// The display plugin in use. The library loads the plugins installed on the computer; none
    /// can be installed here, so there is no current plugin and its name is null.
    /// </summary>
    public class DisplayPluginManager
    {
        public static DisplayPluginManager Instance { get; } = new DisplayPluginManager();

        public string CurrentDisplayPluginName { get; private set; }

        public object CurrentDisplayPlugin { get; private set; }
    }
}
