/*
 * Holds one user's id and name as a nested message; FindVideoResult lists these under
 * UploadVideoUserInfoMessages. Both strings go under VideoTags.Id and VideoTags.Name and are read
 * back from the same keys. Convert returns null for another tag, and it also catches, logs and
 * returns null for any failure while reading. One bad entry therefore leaves a null in the
 * parent's list instead of failing the whole result.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;


namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 包含上传视频用户信息的消息。
    /// </summary>
    public class UploadVideoUserInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// 用户的Id。
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 用户的姓名。
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 初始化UploadVideoUserInfoMessage类的新实例。
        /// </summary>
        /// <param name="id">用户的Id。</param>
        /// <param name="name">用户的姓名。</param>
        public UploadVideoUserInfoMessage(string id, string name)
            : base(VideoTags.UploadVideoUserInfoMessage)
        {
            this.Id = id;
            this.Name = name;

            // These are the same keys that UploadVideoLinkCourseInfoMessage uses. Only the
            // message's own tag tells the two kinds apart when converting.
            this.AddMessage(VideoTags.Id, new StringElement(id));
            this.AddMessage(VideoTags.Name, new StringElement(name));
        }

        /// <summary>
        /// 根据消息初始化UploadVideoUserInfoMessage类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        public UploadVideoUserInfoMessage(Message message)
            : base(message)
        {
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
            this.Name = this.GetElement<StringElement>(VideoTags.Name).Value;
        }
        /// <summary>
        /// 将消息转换为UploadVideoUserInfoMessage类的实例。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>UploadVideoUserInfoMessage实例。</returns>
        public static UploadVideoUserInfoMessage Convert(Message message)
        {
            // The try also covers the tag check, so a null message is logged and gives null
            // instead of throwing.
            try
            {
                if (message.Tag != VideoTags.UploadVideoUserInfoMessage)
                {
                    return null;
                }
                return new UploadVideoUserInfoMessage(message);
            }
            catch (Exception ex)
            {
                // The same log text appears whether the tag check or a field read failed; the
                // appended exception tells them apart.
                Logger.WriteLineError($"The message is not a {nameof(UploadVideoUserInfoMessage)}, error:{ex}");
            }
            return null;
        }
    }
}
