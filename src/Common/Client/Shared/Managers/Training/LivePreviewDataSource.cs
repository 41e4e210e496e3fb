/*
 * A preview-only live source. A pusher just gets local preview enabled and never goes live. A
 * player requests the device's terminal URL the same way LiveDataSource does. Closing is skipped
 * when the teacher's terminal stream is live from the same device, so ending a preview does not
 * cut the broadcast that uses it.
 */
using System;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class LivePreviewDataSource : LiveDataSourceBase
    {
        protected override void CloseTerminalLive(string deviceId)
        {
            //判定条件:选择了终端的直播设备作为直播源 && 直播已经开始 && 直播源是终端直播 && 直播终端号是设置界面选择的终端号
            if ((AppManager.Instance.GetManager<ITrainingManager>().TeacherLive.Terminal is TerminalLive terminalLive) && terminalLive.IsLive && terminalLive.IsTerminalLive && terminalLive.DeviceId == DeviceId)
                return;

            AppManager.Instance.GetManager<ILiveUSManager>().CloseTerminalVideo(deviceId);
        }

        protected override void StartPusher(PushLive pusher)
        {
            // IsLive is never set here, so the pusher only renders local preview.
            // LiveDataSourceBase.Stop turns preview off again.
            pusher.EnablePreview = true;
        }

        protected override string SendTerminalPlayRequest()
        {
            var result = AppManager.Instance.GetManager<ILiveUSManager>().PlayTerminalVideo(DeviceId);
            // An empty return makes the base Start leave the player stopped.
            if (result == null || result.Status == false)
                return string.Empty;

            var nofication = result.ChannelDatass.UrlNotifications.FirstOrDefault(x => x.Description == ChannelDescription.TerminalChannel);

            return nofication != null ? nofication.LiveUrl : string.Empty;
        }

        public LivePreviewDataSource(Action<object, VideoFrameData> previewImageReceived, Action<object, LiveStatusData> videoStatusReceived) : base(previewImageReceived, videoStatusReceived)
        {
        }
    }
}
