/*
 * Sets which channel a live video player shows: the camera channel by default, or the channel and
 * description passed in.
 */
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    /// <summary>
    /// The player of a terminal's camera video, beside its ultrasound video.
    /// </summary>
    public class LiveCameraViewModel : LiveVideoViewModelBase
    {
        public LiveCameraViewModel()
        {
            ChannelDescription = ChannelDescription.CameraChannel;
        }

        public LiveCameraViewModel(string terminalId, string description, ChannelDescription channelDescription)
        {
            Description = description;
            // The given channel replaces the camera default, so this class can play any channel.
            ChannelDescription = channelDescription;
        }
    }
}
