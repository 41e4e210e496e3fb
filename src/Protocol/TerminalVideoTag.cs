/*
 * Defines the tags for video streaming between terminals: TerminalVideoTag converts a
 * TerminalVideoTagId member into a MessageTag, and TerminalVideoTags holds one static instance of
 * it per tag. InitializeTags creates them all in one pass guarded by _initialized, so later calls
 * keep the existing objects, and every property is null before that first call. Properties are
 * typed as TerminalVideoTag rather than MessageTag, so callers get the concrete type. Push-stream
 * notifications and results, channel information and the ultrasonic teaching notification are
 * Dictionary tags; ids, URL and description are strings, statuses and sources are integers, and
 * terminals, channels and status lists are lists.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 终端之间视频相关的消息标签值。
    /// </summary>
    internal class TerminalVideoTag : MessageTag
    {
        /// <summary>
        /// Forwards the enum's integer value as the tag id and its member name as the tag name, so
        /// TerminalVideoTagId.Url yields a tag named "Url" with that member's number.
        /// </summary>
        public TerminalVideoTag(TerminalVideoTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }

    /// <summary>
    /// 终端之间视频相关的消息标签值。
    /// </summary>
    internal class TerminalVideoTags
    {
        /// <summary>
        /// Becomes true once InitializeTags has assigned every tag; nothing outside the class can
        /// read or reset it.
        /// </summary>
        private static bool _initialized = false;

        /// <summary> 
        /// 用于开始推流通知的消息标签值。
        /// </summary>
        public static TerminalVideoTag StartPushStreamNotification
        {
            // Auto-property with a private setter: only code in this class assigns it, and it
            // stays null until InitializeTags runs.
            get;
            private set;
        }

        /// <summary>
        /// 用于开始推流结果的消息标签值。
        /// </summary>
        public static TerminalVideoTag StartPushStreamResult
        {
            // Paired with StartPushStreamNotification; InitializeTags creates both as Dictionary
            // tags.
            get;
            private set;
        }

        /// <summary>
        /// 用于停止推流通知的消息标签值。
        /// </summary>
        public static TerminalVideoTag StopPushStreamNotification
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于停止推流结果的消息标签值。
        /// </summary>
        public static TerminalVideoTag StopPushStreamResult
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记用户Id的消息标签值。
        /// </summary>
        public static TerminalVideoTag UserId
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记终端编号的消息标签值。
        /// </summary>
        public static TerminalVideoTag TerminalId
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记频道Id的消息标签值。
        /// </summary>
        public static TerminalVideoTag ChannelId
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记打开视频结果状态的消息标签值。
        /// </summary>
        public static TerminalVideoTag OpenVideoStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记开始推流结果状态的消息标签值。
        /// </summary>
        public static TerminalVideoTag StartPushStreamStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记停止推流结果状态的消息标签值。
        /// </summary>
        public static TerminalVideoTag StopPushStreamStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记终端列表的消息标签值。
        /// </summary>
        public static TerminalVideoTag Terminals
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记Url的消息标签值。Url是字符串，指的是RTMP地址。
        /// </summary>
        public static TerminalVideoTag Url
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记Description的消息标签值。
        /// </summary>
        public static TerminalVideoTag Description
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记ChannelInformationMessage的消息标签值。
        /// </summary>
        public static TerminalVideoTag ChannelInformationMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记ChannelDescription的消息标签值。
        /// </summary>
        public static TerminalVideoTag ChannelDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记Channels的消息标签值。
        /// </summary>
        public static TerminalVideoTag Channels
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记PushStreamStatus的消息标签值。
        /// </summary>
        public static TerminalVideoTag PushStreamStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记StartPushStreamStatusList的消息标签值。
        /// </summary>
        public static TerminalVideoTag StartPushStreamStatusList
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记UserSource的消息标签值。
        /// </summary>
        public static TerminalVideoTag UserSource
        {
            get;
            private set;
        }

        /// <summary>
        /// 用于标记TerminalSource的消息标签值。
        /// </summary>
        public static TerminalVideoTag TerminalSource
        {
            get;
            private set;
        }

        /// <summary>
        /// 初始化类内的所有静态变量
        /// </summary>
        internal static void InitializeTags()
        {
            // Makes repeated calls harmless: the existing instances remain, so comparisons against
            // tags read earlier still hold.
            if (!_initialized)
            {
                StartPushStreamNotification = new TerminalVideoTag(
                    TerminalVideoTagId.StartPushStreamNotification,
                    TransferType.Dictionary);

                StartPushStreamResult = new TerminalVideoTag(
                    TerminalVideoTagId.StartPushStreamResult,
                    TransferType.Dictionary);

                StopPushStreamNotification = new TerminalVideoTag(
                    TerminalVideoTagId.StopPushStreamNotification,
                    TransferType.Dictionary);

                StopPushStreamResult = new TerminalVideoTag(
                    TerminalVideoTagId.StopPushStreamResult,
                    TransferType.Dictionary);

                UserId = new TerminalVideoTag(
                    TerminalVideoTagId.UserId,
                    TransferType.String);

                TerminalId = new TerminalVideoTag(
                    TerminalVideoTagId.TerminalId,
                    TransferType.String);

                ChannelId = new TerminalVideoTag(
                    TerminalVideoTagId.ChannelId,
                    TransferType.String);

                // The three status tags created here (open video, start and stop push stream) all
                // carry Integer values.
                OpenVideoStatus = new TerminalVideoTag(
                    TerminalVideoTagId.OpenVideoStatus,
                    TransferType.Integer);

                StartPushStreamStatus = new TerminalVideoTag(
                    TerminalVideoTagId.StartPushStreamStatus,
                    TransferType.Integer);

                StopPushStreamStatus = new TerminalVideoTag(
                    TerminalVideoTagId.StopPushStreamStatus,
                    TransferType.Integer);

                // Terminals is a List tag, so its value is a collection rather than a single
                // terminal id.
                Terminals = new TerminalVideoTag(
                    TerminalVideoTagId.Terminals,
                    TransferType.List);

                Url = new TerminalVideoTag(
                    TerminalVideoTagId.Url,
                    TransferType.String);

                Description = new TerminalVideoTag(
                    TerminalVideoTagId.Description,
                    TransferType.String);

                ChannelInformationMessage = new TerminalVideoTag(
                    TerminalVideoTagId.ChannelInformationMessage,
                    TransferType.Dictionary);

                // ChannelDescription is created with Integer, unlike Description, which uses
                // String; encoders must supply a number for it.
                ChannelDescription = new TerminalVideoTag(
                    TerminalVideoTagId.ChannelDescription,
                    TransferType.Integer);

                Channels = new TerminalVideoTag(
                    TerminalVideoTagId.Channels,
                    TransferType.List);

                // PushStreamStatus is a Dictionary, so it holds a group of values, while
                // StartPushStreamStatusList is a List.
                PushStreamStatus = new TerminalVideoTag(
                    TerminalVideoTagId.PushStreamStatus,
                    TransferType.Dictionary);

                StartPushStreamStatusList = new TerminalVideoTag(
                    TerminalVideoTagId.StartPushStreamStatusList,
                    TransferType.List);

                // UserSource and TerminalSource are Integer tags, so sources are sent as numbers.
                UserSource = new TerminalVideoTag(
                    TerminalVideoTagId.UserSource,
                    TransferType.Integer);

                TerminalSource = new TerminalVideoTag(
                    TerminalVideoTagId.TerminalSource,
                    TransferType.Integer);

                // Created together with the other tags, even though its property is declared after
                // this method.
                UltrasonicTeachingNotification = new TerminalVideoTag(
                    TerminalVideoTagId.UltrasonicTeachingNotification,
                    TransferType.Dictionary);

                // Set last, so an exception thrown while building any tag leaves the flag false
                // and the next call repeats the whole pass.
                _initialized = true;
            }
        }

        /// <summary>
        /// Public setter: code in this assembly can replace this tag after initialization, and the
        /// _initialized flag does not prevent that.
        /// </summary>
        public static TerminalVideoTag UltrasonicTeachingNotification { get; set; }
    }


}
