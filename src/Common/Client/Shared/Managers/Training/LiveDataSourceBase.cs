/*
 * Keeps one live model, either a pusher or a player, for a chosen device. Assigning LiveModel
 * first stops the old model: it unsubscribes its events, turns off preview and live for a pusher,
 * or stops a player and closes its terminal video. It then subscribes to the new model and starts
 * it through the subclass hooks. Preview frames and status changes from whichever model is current
 * are forwarded to the two callbacks given to the constructor. Changing DeviceId or calling Close
 * clears the model, so the caller must assign LiveModel again to start on a new device.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public abstract class LiveDataSourceBase
    {
        private ILiveModel _liveModel;

        private readonly Action<object, VideoFrameData> _previewImageReceived;
        private readonly Action<object, LiveStatusData> _videoStatusReceived;

        private string _deviceId;

        /// <summary>
        /// Set to DeviceId when a player starts with a non-empty URL, and reset to empty when a
        /// player is stopped.
        /// </summary>
        private string _lastDeviceId;

        public string DeviceId
        {
            get => _deviceId;

            set
            {
                // The model is cleared before the new id is stored. Stop therefore still sees the
                // old id and closes the previous device's terminal video. Nothing restarts until
                // LiveModel is assigned again.
                if (_deviceId != value)
                {
                    LiveModel = null;
                    _deviceId = value;
                }
            }
        }

        public ILiveModel LiveModel
        {
            get => _liveModel;

            set
            {
                // This is a reference comparison, so assigning the model that is already current
                // does nothing. To restart the same model, set null first.
                if (_liveModel != value)
                {
                    if (_liveModel != null)
                    {
                        //在一些异常情况下，之前的USlive连接可能没有正常关闭，再次打开时，会因为不是当前选中的USManager下的设备而没有正常关闭
                        //当切换终端时会关掉之前的终端连接
                        //切换实时来源需要先停止之前的直播，重置后再开始新的直播
                        Stop();
                    }

                    _liveModel = value;

                    if (_liveModel != null)
                    {
                        Start();
                    }
                }
            }
        }

        protected abstract void CloseTerminalLive(string deviceId);

        private void Stop()
        {
            Logger.WriteLineInfo($"ChangeDevice audit - begin stop previous live");

            // Unsubscribing here and subscribing in Start keeps exactly one pair of handlers on
            // the current model.
            _liveModel.PreviewImageReceived -= OnPreviewImageReceived;
            _liveModel.VideoStatusChanged -= OnVideoStatusChanged;

            if (_liveModel is PushLive pusher)
            {
                pusher.EnablePreview = false;
                pusher.IsLive = false;
            }

            if (_liveModel is PlayLive player)
            {
                player.IsLive = false;

                // _deviceId is still the device that was playing, because DeviceId and Close both
                // clear the model before changing the id.
                CloseTerminalLive(_deviceId);

                _lastDeviceId = string.Empty;
            }

            Logger.WriteLineInfo($"ChangeDevice audit - end to stop previous live");
        }

        protected abstract void StartPusher(PushLive pusher);

        protected abstract string SendTerminalPlayRequest();

        private void Start()
        {
            Logger.WriteLineInfo($"ChangeDevice audit - begin to start previous live");

            _liveModel.PreviewImageReceived += OnPreviewImageReceived;
            _liveModel.VideoStatusChanged += OnVideoStatusChanged;

            if (_liveModel is PushLive pusher)
            {
                // The subclass decides what starting means for a pusher: LiveDataSource pushes to
                // the course URL, and LivePreviewDataSource only enables preview.
                StartPusher(pusher);
            }

            if (_liveModel is PlayLive player)
            {
                var liveUrl = SendTerminalPlayRequest();

                // With no URL the player is left not live, although its events stay subscribed and
                // Stop will still unsubscribe them later.
                if (string.IsNullOrEmpty(liveUrl))
                    return;

                _lastDeviceId = DeviceId;

                player.LiveUrl = liveUrl;

                // LiveUrl is set before IsLive, because PlayLive starts its player from LiveUrl
                // when IsLive becomes true.
                player.IsLive = true;
            }

            Logger.WriteLineInfo($"ChangeDevice audit - end to start previous live");
        }

        protected LiveDataSourceBase(Action<object, VideoFrameData> previewImageReceived, Action<object, LiveStatusData> videoStatusReceived)
        {
            _previewImageReceived = previewImageReceived;
            _videoStatusReceived = videoStatusReceived;
        }

        private void OnVideoStatusChanged(object sender, LiveStatusData e)
        {
            _videoStatusReceived?.Invoke(sender, e);
        }

        private void OnPreviewImageReceived(object sender, VideoFrameData e)
        {
            _previewImageReceived?.Invoke(sender, e);
        }

        public void Close()
        {
            // The model is cleared before the device id, so Stop closes the terminal video of the
            // device that was in use.
            LiveModel = null;

            DeviceId = string.Empty;
        }
    }
}
