/*
 * Sends a video's details from client to server together with a separate id, under the
 * AddVideoRequest tag. The value constructor writes the id under VideoTags.Id and nests the
 * UploadVideoMessage under its own tag. The private message constructor reads the id back and
 * pulls the nested message out under VideoTags.UploadVideoMessage. Convert is the only way to
 * build from a message, and it turns a wrong tag or any read failure into null, logging the
 * failure.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 上传视频请求，从客户端发送到服务器
    /// </summary>
    public class UploadVideoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 视频Id。当视频Id存在时，服务器会修改该视频；当视频Id为空时，服务器会创建该视频。
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 上传视频的基础信息。
        /// </summary>
        public UploadVideoMessage UploadVideoInfo { get; }

        /// <summary>
        /// 初始化UploadVideoRequest类的新实例。
        /// </summary>
        /// <param name="id">视频Id。当视频Id存在时，服务器会修改该视频；当视频Id为空时，服务器会创建该视频。</param>
        /// <param name="uploadVideoInfo">视频的基础信息。</param>
        public UploadVideoRequest(string id, UploadVideoMessage uploadVideoInfo)
            : base(VideoTags.AddVideoRequest)
        {
            this.Id = id;
            this.UploadVideoInfo = uploadVideoInfo;

            // The id written here is separate from the Id element inside the nested video message,
            // and the two are not compared.
            this.AddMessage(VideoTags.Id, new StringElement(Id));
            this.AddMessage(uploadVideoInfo);
        }

        /// <summary>
        /// 根据消息初始化UploadVideoRequest类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        private UploadVideoRequest(Message message)
            : base(message)
        {
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
            // The lookup key VideoTags.UploadVideoMessage matches the tag the nested message is
            // built with. UploadVideoMessage.Convert then checks that tag again and gives null on
            // a mismatch.
            this.UploadVideoInfo = UploadVideoMessage.Convert(this.GetMessage(VideoTags.UploadVideoMessage));
        }

        /// <summary>
        /// 将消息转换为UploadVideoRequest类的实例
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>当消息可以转换时返回 UploadVideoRequest ，否则返回 null</returns>
        public static UploadVideoRequest Convert(Message message)
        {
            try
            {
                // The check uses AddVideoRequest, the same tag the public constructor passes to
                // the base class, so messages built here round-trip through Convert.
                if (message.Tag != VideoTags.AddVideoRequest)
                {
                    return null;
                }

                return new UploadVideoRequest(message);
            }
            catch (Exception ex)
            {
                // A failure while reading the id or the nested video is logged and swallowed,
                // giving null just as a wrong tag does.
                Logger.WriteLineError($"The message is not a {nameof(UploadVideoRequest)}, error:{ex}");
            }
            return null;
        }
    }
}
