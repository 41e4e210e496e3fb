/*
 * Shared constants for voice-message recording: string keys for prompts and states, and numeric
 * limits for volume display, recording length, volume polling and dialog timing.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class AudioConstant
    {
        /// <summary>
        /// Every string key here except Volume is spelled exactly like its constant name; Volume is
        /// lowercase.
        /// </summary>
        public const string Volume = "volume";
        public const string SlideUpToCancel = "SlideUpToCancel";
        public const string ReleaseToCancel = "ReleaseToCancel";
        public const string ReleaseToSend = "ReleaseToSend";
        public const string AudioTimeTooShort = "AudioTimeTooShort";
        public const string AudioTimeTooLong = "AudioTimeTooLong";
        public const string HoldToTalk = "HoldToTalk";
        public const string PrepareRecordAudioFailed = "PrepareRecordAudioFailed";
        /// <summary>
        /// 图标最大音量级数
        /// </summary>
        public const int MaxVolumeLevel = 5;

        /// <summary>
        /// 录音最长持续时间
        /// </summary>
        public const int AudioMaxDurationInSeconds = 60;

        /// <summary>
        /// 音频消息显示的最小时间
        /// </summary>
        public const float AudioMinDurationInSeconds = 0.6f;

        /// <summary>
        /// 探测音量变化间隔
        /// </summary>
        public const int DetectVolumeMilliSeconds = 10;

        /// <summary>
        /// 录音消息成功后显示时间
        /// </summary>
        public const int DialogDismissDelay = 800;
    }
}
