/*
 * Sets up a live video player for a terminal's channel. The channel description is always stored,
 * and the longer constructor also sets Description.
 */
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    /// <summary>
    /// The player of a terminal's ultrasound video.
    /// </summary>
    public class LiveVideoViewModel : LiveVideoViewModelBase
    {
        public LiveVideoViewModel(ChannelDescription channelDescription)
        {
            ChannelDescription = channelDescription;
        }

        /// <summary>
        /// Chains to the channel constructor first, so ChannelDescription is set before
        /// Description.
        /// </summary>
        public LiveVideoViewModel(string terminalId, string description, ChannelDescription channelDescription)
            : this(channelDescription)
        {
            Description = description;
        }
    }
}
