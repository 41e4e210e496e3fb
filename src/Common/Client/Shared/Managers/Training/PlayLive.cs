/*
 * Playback side of a live stream. When IsLive becomes true with a URL, PlayLive gets an
 * ILiveVideoPlayer from PlatformManager.LivePlayManager, but only on first use. It sets mute, the
 * publisher, the play type and subclass parameters, hooks status and frame events, then plays.
 * Just before IsLive leaves true, it unhooks and stops the player but keeps the instance for the
 * next start; Dispose releases it. A URL change while a player exists switches the player to the
 * new URL. ChatPlayLive picks the play type and buffer from whether video is included.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class PlayLive : LiveBase
    {
        /// <summary>
        /// Created on the first start and reused across later starts until Dispose sets it to null.
        /// </summary>
        protected ILiveVideoPlayer Player;

        protected ILivePusher _pusher;

        private PlayType _playType = PlayType.Video;

        private bool _isMute;

        /// <summary>
        /// 是否静音
        /// </summary>
        public bool IsMute
        {
            get => _isMute;

            set
            {
                if (_isMute != value)
                {
                    _isMute = value;

                    // With no player yet, only the field changes. At the next start the value is
                    // passed on only when it is true, so mute is applied while unmute relies on
                    // the player's own default.
                    if (Player != null)
                        Player.IsMute = _isMute;
                }
            }
        }

        /// <summary>
        /// 当前手机方向
        /// </summary>
        public ScreenStatus CurrentOrientation
        {
            // Reports Portrait when there is no player, and a set with no player is dropped.
            get => Player?.Orientation ?? ScreenStatus.Portrait;

            set
            {
                if (Player != null)
                    Player.Orientation = value;
            }
        }

        public PlayLive()
        {
            // Starts disabled. Owners such as RecorderLive and StudentLive set IsEnabled from the
            // course channel's IsActive.
            IsEnabled = false;
        }

        protected override void OnLiveUrlChanged()
        {
            base.OnLiveUrlChanged();

            // An empty URL is ignored, so clearing LiveUrl leaves an existing player on its old
            // URL.
            if (string.IsNullOrEmpty(LiveUrl))
                return;

            Player?.SwitchUrl(LiveUrl);
        }

        protected override void OnIsLiveChanged()
        {
            if (IsLive)
            {
                try
                {
                    if (string.IsNullOrEmpty(LiveUrl))
                        return;

                    if (Player == null)
                        Player = PlatformManager.LivePlayManager.ApplyPlayer(LiveUrl, LiveViewCreatedCallBack);

                    if (Player != null)
                    {
                        //直播连接改变 先开始播放 再设置其他参数(因为切换URL时会进行重置,导致其他参数无效)
                        if (IsMute)
                            Player.IsMute = IsMute;

                        if (_pusher != null)
                            Player.SetPublisher(_pusher);

                        // The play type and publisher set through SetPlayType and SetPusher take
                        // effect here, at the next start, not when they are set.
                        Player.PlayType = _playType;

                        // This hook runs after the play type is set and before Play, so overrides
                        // such as ChatPlayLive and RecordLive apply on every start.
                        SetPlayerParameters();

                        // These handlers are added on each start and removed in OnIsLiveChanging,
                        // so every start and stop pair stays balanced.
                        Player.StatusChanged += OnStatusChanged;

                        Player.VideoFrameReceived += OnPreviewImageReceived;

                        Player.Play();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Start Player Error:{ex}");
                }
            }

            base.OnIsLiveChanged();
        }

        private void OnStatusChanged(object sender, LiveStatusData e)
        {
            OnVideoStatusChanged(sender, e);
        }

        protected virtual void SetPlayerParameters()
        {
        }

        protected override void OnIsLiveChanging()
        {
            // IsLive still holds the old value here; true means the stream is about to stop. The
            // player is stopped but not released.
            if (IsLive)
            {
                try
                {
                    if (Player != null)
                    {
                        Player.VideoFrameReceived -= OnPreviewImageReceived;
                        Player.StatusChanged -= OnStatusChanged;
                        Player?.Stop();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Stop Player Error:{ex}");
                }
            }

            base.OnIsLiveChanging();
        }

        /// <summary>
        /// Only stores the value; it reaches the player at the next start.
        /// </summary>
        protected void SetPlayType(PlayType type)
        {
            _playType = type;
        }

        /// <summary>
        /// Only stores the pusher; it is attached to the player at the next start.
        /// </summary>
        public void SetPusher(ILivePusher livePusher)
        {
            _pusher = livePusher;
        }

        public override void Dispose()
        {
            try
            {
                if (Player != null)
                {
                    // Exceptions from releasing the player are logged rather than thrown.
                    Player.Dispose();
                    Player = null;
                }

                base.Dispose();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Dispose Player Error:{ex}");
            }
        }
    }

    /// <summary>
    /// Chat playback. Audio-only uses the Audio play type with a 400 buffer; with video it
    /// uses 600.
    /// </summary>
    public class ChatPlayLive : PlayLive
    {
        /// <summary>
        /// Defaults to true, matching the Video default of the base play type.
        /// </summary>
        private bool _containsVideo = true;

        public bool ContainsVideo
        {
            get => _containsVideo;

            set
            {
                if (_containsVideo != value)
                {
                    _containsVideo = value;

                    // Only changes the stored play type, so the switch between audio and video
                    // applies at the next start.
                    SetPlayType(_containsVideo ? PlayType.Video : PlayType.Audio);
                }
            }
        }

        protected override void SetPlayerParameters()
        {
            base.SetPlayerParameters();

            // Runs before Play on every start, after the base parameters, so a ContainsVideo
            // change is picked up on the next start.
            Player.Buffer = ContainsVideo ? 600 : 400;
        }
    }
}
