/*
 * Immutable chat message models. The abstract ChatMessage holds the values every message shares:
 * table, ID, sender, content, time and the from-self flag. TextMessage, ImageMessage and
 * AudioMessage each add their own payload on top. Every value is set through a constructor and
 * exposed read-only.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 聊天消息【Model】
    /// </summary>
    public abstract class ChatMessage : IChatMessage
    {
        /// <summary>
        /// ID of the chat table the message belongs to.
        /// </summary>
        public string TableId { get;  }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string Id { get;  }

        /// <summary>
        /// 发送者ID
        /// </summary>
        public string SenderId { get;  }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; }

        /// <summary>
        /// 消息时间【UTC时间】
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// Flag passed in by whoever builds the message, marking it as sent from this client's own
        /// account; nothing here derives it.
        /// </summary>
        public bool IsFromSelf { get; }

        protected ChatMessage(string id, string tableId, string senderId, string content, DateTime time, bool isFromSelf)
        {
            Id = id;
            TableId = tableId;
            SenderId = senderId;
            Content = content;
            Time = time;
            IsFromSelf = isFromSelf;
        }
    }

    /// <summary>
    /// 文字消息【Model】
    /// </summary>
    public class TextMessage : ChatMessage
    {
        /// <summary>
        /// Text is stored separately from the inherited Content, and both are kept exactly as
        /// passed.
        /// </summary>
        public string Text { get; }

        public TextMessage(string id, string tableId, string senderId, string content, string text, DateTime time, bool isFromSelf)
            : base(id, tableId, senderId, content, time,  isFromSelf)
        {
            Text = text;
        }
    }

    /// <summary>
    /// 图像消息【Model】
    /// </summary>
    public class ImageMessage : ChatMessage
    {

        /// <summary>
        /// 聊天消息预览图token
        /// </summary>
        public string PreviewImageToken { get; }

        /// <summary>
        /// 图片控件Token
        /// </summary>
        public string ImageToken { get; }

        /// <summary>
        /// Both tokens are stored as plain strings, exactly as passed; neither is parsed into a
        /// FileToken here.
        /// </summary>
        public ImageMessage(string id, string tableId, string senderId, string content, string previewImageToken, string imageToken, DateTime time, bool isFromSelf)
            : base(id, tableId, senderId, content,time,isFromSelf)
        {
            PreviewImageToken = previewImageToken;
            ImageToken = imageToken;
        }
    }

    /// <summary>
    /// 音频消息【Model】
    /// </summary>
    class AudioMessage:ChatMessage
    {
        /// <summary>
        /// 音频文件Token
        /// </summary>
        public string AudioToken { get; }

        /// <summary>
        /// 音频时长
        /// </summary>
        public int DurationInSeconds { get;  }

        /// <summary>
        /// The class has no access modifier, so it and this constructor are visible only inside
        /// their assembly. The duration arrives as a string and is converted below.
        /// </summary>
        public AudioMessage(string id, string tableId, string senderId, string content, string audioToken, string durationInSeconds, DateTime time, bool isFromSelf) : 
            base(id, tableId, senderId, content,time, isFromSelf)
        {
            AudioToken = audioToken;
            int duration;
            // An unparsable duration leaves DurationInSeconds at 0. For example, "12" gives 12,
            // while "1.5", "abc" or null give 0.
            if (int.TryParse(durationInSeconds, out duration))
            {
                DurationInSeconds = duration;
            }
        }
    }
}
