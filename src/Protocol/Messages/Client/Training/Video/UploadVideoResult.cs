/*
 * Returns a single video id under the AddVideoResult tag, written and read under VideoTags.Id.
 * Convert accepts only that tag and turns any exception while reading into a logged null. Callers
 * therefore see null both for other messages and for a malformed result.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 添加视频结果
    /// </summary>
    internal class UploadVideoResult : DictionaryMessage
    {
        /// <summary>
        /// 视频的Id
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 添加视频结果构造方法
        /// </summary>
        /// <param name="id">视频Id</param>
        public UploadVideoResult(string id)
            : base(VideoTags.AddVideoResult)
        {
            Id = id;
            AddMessage(VideoTags.Id, new StringElement(Id));
        }

        /// <summary>
        /// 根据消息初始化UploadVideoResult类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        public UploadVideoResult(Message message)
            : base(message)
        {
            // This public constructor does no tag check; only Convert applies one.
            Id = GetElement<StringElement>(VideoTags.Id).Value;
        }

        /// <summary>
        /// 将消息转换为UploadVideoResult类的实例。
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>当消息可以转换时返回 UploadVideoResult，否则返回 null</returns>
        public static UploadVideoResult Convert(Message message)
        {
            try
            {
                // The check uses AddVideoResult, the tag the public constructor passes to the base
                // class.
                if (message.Tag != VideoTags.AddVideoResult)
                {
                    return null;
                }
                return new UploadVideoResult(message);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the method falls through to the final
                // null.
                Logger.WriteLineError($"The message is not a {nameof(UploadVideoResult)}, error:{ex}");
            }
            return null;
        }
    }
}
