using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// One live stream of a course or a chat, pushed or played.
    /// </summary>
    public interface ILiveModel : IDisposable
    {
        event EventHandler<LiveStatusData> VideoStatusChanged;

        event EventHandler<VideoFrameData> PreviewImageReceived;

        bool IsLive { get; set; }

        string LiveUrl { get; set; }
    }
}
