/*
 * A live source used for the course. A pusher takes its URL from the current course's terminal
 * channel PushUrl and goes live. A player asks ILiveUSManager to play the selected device and uses
 * the terminal-channel URL from the reply. Closing ends that device's terminal video.
 */
using System;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class LiveDataSource : LiveDataSourceBase
    {
        protected override void CloseTerminalLive(string deviceId)
        {
            AppManager.Instance.GetManager<ILiveUSManager>().CloseTerminalVideo(deviceId);
        }

        protected override void StartPusher(PushLive pusher)
        {
            var course = AppManager.Instance.GetManager<ITrainingManager>().TeacherLive.CurrentCourse;

            // With no current course the pusher keeps whatever LiveUrl it already had, yet IsLive
            // is still set to true.
            if (course != null)
                pusher.LiveUrl = course.TerminalChannel.PushUrl;

            pusher.IsLive = true;
        }

        protected override string SendTerminalPlayRequest()
        {
            var result = AppManager.Instance.GetManager<ILiveUSManager>().PlayTerminalVideo(DeviceId);

            // An empty result tells the base Start to give up without starting the player. This
            // happens for a null reply, a false Status, or no TerminalChannel notification.
            if (result == null || result.Status == false)
                return string.Empty;

            // Only the first notification marked as TerminalChannel is used. Any other channels in
            // the reply are ignored.
            var nofication = result.ChannelDatass.UrlNotifications.FirstOrDefault(x => x.Description == ChannelDescription.TerminalChannel);

            return nofication != null ? nofication.LiveUrl : string.Empty;
        }

        public LiveDataSource(Action<object, VideoFrameData> previewImageReceived, Action<object, LiveStatusData> videoStatusReceived) : base(previewImageReceived, videoStatusReceived)
        {
        }
    }
}
