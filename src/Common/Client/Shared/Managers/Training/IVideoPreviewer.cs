using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// Previews the chosen video source of a course before it goes live.
    /// </summary>
    public interface IVideoPreviewer
    {
        event EventHandler<VideoFrameData> PreviewImageReceived;

        event EventHandler<LiveStatus> VideoStatusChanged;

        event EventHandler<IList<LiveDataSourceInfo>> DataSourceChanged;

        event EventHandler<LiveDataSourceInfo> CurrentDataSourceInfoChanged;

        bool IsActive { get; set; }

        void ChangeDevice();

        void ChangeDevice(LiveDataSourceInfo dataSourceInfo);
    }
}
