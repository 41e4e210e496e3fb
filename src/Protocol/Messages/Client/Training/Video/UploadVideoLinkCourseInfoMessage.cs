/*
 * Holds the id and name of one course that a video can be linked to, as a small message nested
 * inside the video messages' course lists. Both strings go under VideoTags.Id and VideoTags.Name,
 * and the message constructor reads them back from those keys. Convert returns null for a wrong
 * tag. It also catches any exception while reading, logs it and returns null, so a bad course
 * entry becomes a null entry instead of stopping the parent's read.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 包含上传视频可关联课程信息的消息。
    /// </summary>
    public class UploadVideoLinkCourseInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// 课程的id。
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 课程的名称。
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 初始化UploadVideoLinkCourseInfoMessage类的新实例。
        /// </summary>
        /// <param name="id">课程的id。</param>
        /// <param name="name">课程的名称。</param>
        public UploadVideoLinkCourseInfoMessage(string id, string name)
            : base(VideoTags.UploadVideoLinkCourseInfoMessage)
        {
            this.Id = id;
            this.Name = name;

            // These are the same tag keys that UploadVideoUserInfoMessage uses. The message's own
            // tag is what tells the two kinds apart in Convert.
            this.AddMessage(VideoTags.Id, new StringElement(id));
            this.AddMessage(VideoTags.Name, new StringElement(name));
        }

        /// <summary>
        /// 根据消息初始化UploadVideoLinkCourseInfoMessage类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        public UploadVideoLinkCourseInfoMessage(Message message)
            : base(message)
        {
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
            this.Name = this.GetElement<StringElement>(VideoTags.Name).Value;
        }

        /// <summary>
        /// 将消息转换为UploadVideoLinkCourseInfoMessage类的实例。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>UploadVideoLinkCourseInfoMessage实例。</returns>
        public static UploadVideoLinkCourseInfoMessage Convert(Message message)
        {
            // The try covers both the tag check and the constructor. An exception from either,
            // including a null message failing on message.Tag, is logged and gives a null result.
            try
            {
                if (message.Tag != VideoTags.UploadVideoLinkCourseInfoMessage)
                {
                    return null;
                }
                return new UploadVideoLinkCourseInfoMessage(message);
            }
            catch (Exception ex)
            {
                // The same text is logged whatever step failed, so only the appended exception
                // shows whether a field read or something else went wrong.
                Logger.WriteLineError($"The message is not a {nameof(UploadVideoLinkCourseInfoMessage)}, error:{ex}");
            }
            return null;
        }
    }
}
