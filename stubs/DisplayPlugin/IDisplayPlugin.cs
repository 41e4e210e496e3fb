// Stands in for the display plugin library (DisplayPlugin.Common), which cannot be had here.
using DisplayPlugin.Common.Client.Shared.Managers.Interfaces;

namespace DisplayPlugin.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// A plugin that shows images of other makers' terminals.
    /// </summary>
    public interface IDisplayPlugin
    {
        void CreateIVidDisplayChannel(IVidDisplayChannel vidDisplayChannel);

        void CloseIVidDisplayChannel();

        void SetDownloadProgress(double progress);
    }
}
