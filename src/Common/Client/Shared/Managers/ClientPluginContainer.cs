/*
 * All state is static and guarded by one lock. A creator has to be registered before
 * SychronizePlugins sees its type, because added types that have no creator are skipped and are
 * not retried later. The change event fires after the lock is released, with a null sender, and
 * only when at least one plugin came or went.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// Holds the plugins of the account's features. The platform registers a creator per plugin
    /// type; SychronizePlugins creates the plugins of added types that have a creator, drops those
    /// of removed types, and raises PluginCollectionChanged with what changed.
    /// </summary>
    public static class ClientPluginContainer
    {
        private static readonly object _locker = new object();
        private static readonly Dictionary<PluginType, Func<IClientPlugin>> _creators = new Dictionary<PluginType, Func<IClientPlugin>>();
        private static readonly List<IClientPlugin> _plugins = new List<IClientPlugin>();

        public static event EventHandler<CollectionChangedArgs<IClientPlugin>> PluginCollectionChanged;

        public static IEnumerable<IClientPlugin> AvailablePlugins
        {
            get
            {
                lock (_locker)
                {
                    // Returns a copy, so callers may enumerate it while a synchronisation runs.
                    return _plugins.ToList();
                }
            }
        }

        public static void RegisterClientPluginCreator(PluginType pluginType, Func<IClientPlugin> creator)
        {
            lock (_locker)
            {
                // Registering a type again replaces its creator; a plugin that already exists is
                // not recreated.
                _creators[pluginType] = creator;
            }
        }

        public static void SychronizePlugins(IEnumerable<PluginType> addedPluginTypes, IEnumerable<PluginType> removedPluginTypes)
        {
            var removed = new List<IClientPlugin>();
            var added = new List<IClientPlugin>();
            lock (_locker)
            {
                // Removals run first, so a type found in both lists ends up as a fresh instance,
                // provided it has a creator.
                foreach (var pluginType in removedPluginTypes.Distinct())
                {
                    var plugin = _plugins.FirstOrDefault(p => p.Type == pluginType);
                    if (plugin != null)
                    {
                        _plugins.Remove(plugin);
                        removed.Add(plugin);
                    }
                }

                foreach (var pluginType in addedPluginTypes.Distinct())
                {
                    // At most one plugin is kept per type; an added type that is already present
                    // leaves the existing instance in place.
                    if (_plugins.Any(p => p.Type == pluginType) || !_creators.TryGetValue(pluginType, out var creator))
                    {
                        continue;
                    }
                    // The creator runs while the lock is held, so other callers of this class wait
                    // until it returns.
                    var plugin = creator();
                    _plugins.Add(plugin);
                    added.Add(plugin);
                }
            }

            if (removed.Count > 0 || added.Count > 0)
            {
                Logger.WriteLineInfo($"ClientPluginContainer added {string.Join(",", added.Select(p => p.Type))} removed {string.Join(",", removed.Select(p => p.Type))}");
                // The event is raised outside the lock, so handlers can read AvailablePlugins
                // without blocking.
                PluginCollectionChanged?.Invoke(null, new CollectionChangedArgs<IClientPlugin>(removed, added));
            }
        }
    }
}
