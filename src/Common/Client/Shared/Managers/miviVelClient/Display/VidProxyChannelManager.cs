/*
 * Adapts the app's IDisplayChannelManager to the plugin's IVidProxyChannelManager: cache clearing,
 * channel closing and quality changes are awaited on the wrapped manager, and its loading-state
 * event is re-raised with this proxy as sender. Share is only held for callers to set and read.
 */
using System;
using System.Threading.Tasks;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class VidProxyChannelManager : IVidProxyChannelManager
    {
        private readonly IDisplayChannelManager _displayChannelManager;

        public Action<string, bool> Share { get; set; }

        public VidProxyChannelManager(IDisplayChannelManager displayChannelManager)
        {
            _displayChannelManager = displayChannelManager;
            _displayChannelManager.IsLoagingStateChanged += _displayChannelManager_IsLoagingStateChanged;
        }

        private void _displayChannelManager_IsLoagingStateChanged(object sender, bool e)
        {
            OnIsLoagingStateChanged(e);
        }

        public event EventHandler<bool> IsLoagingStateChanged;

        public async Task ClearDisplayCacheAsync()
        {
            await _displayChannelManager.ClearDisplayCacheAsync();
        }

        public async Task CloseCurrentDisplayChannelAsync()
        {
            await _displayChannelManager.CloseCurrentDisplayChannelAsync();
        }

        public async Task ChangeImageQulityAsync(string selectedImageQuality)
        {
            // Enum.Parse is case-sensitive here: a name such as "High" maps to ImageQuality.High,
            // a numeric string maps by value, and an unknown name throws ArgumentException before
            // the manager is called.
            var imageQuality = (ImageQuality) Enum.Parse(typeof (ImageQuality), selectedImageQuality);
            await _displayChannelManager.ChangeImageQulityAsync(imageQuality);
        }

        protected virtual void OnIsLoagingStateChanged(bool e)
        {
            var handler = IsLoagingStateChanged;
            handler?.Invoke(this, e);
        }
    }
}
