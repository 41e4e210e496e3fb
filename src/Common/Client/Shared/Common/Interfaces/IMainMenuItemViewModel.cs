using System;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// A plugin's item of the main menu, ordered by its plugin type.
    /// </summary>
    public interface IMainMenuItemViewModel : IDisposable
    {
        PluginType PluginType { get; }
    }
}
