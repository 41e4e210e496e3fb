/*
 * Push side of a live stream. PushLive owns one ILivePusher created by PlatformManager.PushHelper
 * from _pushConfiguration and LiveUrl. Going live drops any existing pusher and builds a fresh
 * one: it hooks status and, in Video mode, preview frames, then starts it. Leaving live disposes
 * it. EnablePreview can separately create a pusher used only for local preview, and turning
 * preview off while not live drops that pusher. SetPushConfiguration must be called before going
 * live or enabling preview, since both read the configuration.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class PushLive : LiveBase
    {
        /// <summary>
        /// It may exist without pushing, for preview only, and it is null after Stop.
        /// </summary>
        protected ILivePusher _livePusher;

        public event EventHandler BeforeEnablePreview;

        protected SmartPushConfiguration _pushConfiguration;

        private bool _enablePreview;

        public bool IsMute
        {
            // With no configuration it reports muted and ignores sets. Otherwise the
            // configuration's IsMute is the stored state, and it is mirrored to the pusher only
            // when the value changes.
            get => _pushConfiguration == null || _pushConfiguration.IsMute;

            set
            {
                if (_pushConfiguration != null && value != _pushConfiguration.IsMute)
                {
                    _pushConfiguration.IsMute = value;

                    if (_livePusher != null)
                        _livePusher.IsMute = value;
                }
            }
        }

        public int AudioPriority { get; set; }

        /// <summary>
        /// 是否开启该推流对象的本地预览功能 
        /// 因为推流对象存在预览功能：在后台推流时,不需要配置预览
        /// </summary>
        public bool EnablePreview
        {
            get => _enablePreview;

            set
            {
                if (_enablePreview != value)
                {
                    // The changing step sees the old value and the changed step sees the new one.
                    // BeforeEnablePreview therefore fires before the new value is stored.
                    OnEnablePrevieChanging();

                    _enablePreview = value;

                    OnEnablePreviewChanged();
                }
            }
        }

        public virtual void ReStart()
        {
            // Start calls Stop again, which does nothing the second time because the pusher is
            // already null. A fresh pusher is started whether or not IsLive is true.
            Stop();
            Start();
        }

        private void Stop()
        {
            try
            {
                if (_livePusher != null)
                {
                    // Mirrors Start, which subscribes to preview frames only in Video mode.
                    if (_pushConfiguration.PushMode == PushMode.Video)
                    {
                        _livePusher.PreviewImageReceived -= OnPreviewImageReceived;
                    }

                    _livePusher.StatusChanged -= OnStatusChanged;

                    _livePusher.Dispose();
                    _livePusher = null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Stop push live error {ex}");
            }
        }

        private void Start()
        {
            // Discards any preview-only pusher, so pushing always uses a new instance built from
            // the current configuration and LiveUrl.
            Stop();
            _livePusher = PlatformManager.PushHelper.CreatePusher(_pushConfiguration, LiveUrl);
            // This is outside the try block, so a failure to create the pusher reaches
            // OnIsLiveChanged's catch and is logged there.
            _livePusher.StatusChanged += OnStatusChanged;
            try
            {
                if (_pushConfiguration.PushMode == PushMode.Video)
                {
                    _livePusher.PreviewImageReceived += OnPreviewImageReceived;
                    _livePusher.EnablePreview = true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Start push live enable preview error {ex}");
            }
            // The pusher is started even if enabling preview failed, because that failure is only
            // logged.
            _livePusher.Start();
        }

        /// <summary>
        /// 当Preview属性变为true时，需要修改或创建对象Pusher的启用本地预览属性(因为Pusher需要在主页面播放时启用本地预览功能)
        /// 当Preview属性变为false时，需要清理Pusher的创建的本地预览对象(避免影响下次播放Pusher对象的画面)
        /// </summary>
        private void OnEnablePrevieChanging()
        {
            // Turning preview off while not live disposes the pusher, so no old preview object is
            // left to affect the next playback.
            if ((EnablePreview) && _livePusher != null)
            {
                // This branch runs only while preview is on and is being turned off. While live,
                // the pusher is kept because pushing still needs it; only its preview frames are
                // unhooked.
                _livePusher.PreviewImageReceived -= OnPreviewImageReceived;
                if (!IsLive)
                {
                    _livePusher.Dispose();
                    _livePusher = null;
                }
            }

            // Fires on every change in either direction, while EnablePreview still holds the old
            // value.
            BeforeEnablePreview?.Invoke(this, EventArgs.Empty);
        }

        private void OnEnablePreviewChanged()
        {
            try
            {
                if (EnablePreview)
                {
                    // A pusher that is already live is reused, so preview during a live push
                    // attaches to the pushing instance.
                    if (_livePusher == null)
                    {
                        _livePusher = PlatformManager.PushHelper.CreatePusher(_pushConfiguration, LiveUrl);
                    }

                    _livePusher.PreviewImageReceived += OnPreviewImageReceived;
                    _livePusher.EnablePreview = true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Enable Preview Changed error:{ex}");
            }
        }

        public virtual void SetPushConfiguration(SmartPushConfiguration pushConfiguration)
        {
            // Only stores the configuration; a running pusher keeps its old settings until the
            // next Start.
            _pushConfiguration = pushConfiguration;
        }

        public virtual void AttachAudioDivice()
        {
            try
            {
                //静音按钮需要在更换设备之后进行操作,手机端部分方法是异步执行的,导致无法更换设备时勾选静音按钮
                IsMute = false;
                // Also set directly because the IsMute setter forwards only when the
                // configuration's value changes. For example, if the configuration is already
                // unmuted, the setter does nothing. With no pusher this throws, and the exception
                // is logged.
                _livePusher.IsMute = false;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"After attachAudioDivice live {LiveUrl} error {ex}");
            }
        }

        protected override void OnIsLiveChanged()
        {
            try
            {
                // Only the change to true starts pushing. The base notification follows, so
                // listeners see a pusher that has already started.
                if (IsLive)
                {
                    Logger.WriteLineInfo($"Start live {LiveUrl}");
                    Start();
                }

                base.OnIsLiveChanged();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Start live {LiveUrl} error:{ex}");
            }
        }

        protected override void OnIsLiveChanging()
        {
            try
            {
                // IsLive still holds the old value; true means the push is about to stop, so the
                // pusher is disposed before the flag flips.
                if (IsLive)
                {
                    Stop();
                }

                base.OnIsLiveChanging();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Stop live {LiveUrl} error:{ex}");
            }
        }

        protected void OnStatusChanged(object sender, LiveStatusData e)
        {
            OnVideoStatusChanged(sender, e);
        }

        /// <summary>
        /// 如果收到图片,则根据需求用采集图（实时采集）
        /// </summary>
        public void AddImageData(object imageData, int width, int height, int bytesPerRow)
        {
            // Frames are dropped when there is no pusher.
            _livePusher?.AddImageData(imageData, width, height, bytesPerRow);
        }

        public ILivePusher GetPusher()
        {
            // Null when not live and preview is off.
            return _livePusher;
        }
    }
}
