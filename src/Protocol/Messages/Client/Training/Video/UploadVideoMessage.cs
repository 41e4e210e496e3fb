/*
 * Describes one video in full as a tagged dictionary message, which the video lookup results list
 * and the upload request nests. The value constructor stores each value in a property and writes
 * it under its VideoTags key. Enums are written as integers and times as DateTimeElements. Viewer
 * ids become a list of bare string elements, and courses a list of nested messages. The message
 * constructor reads the same keys back with the same element types. Convert applies the tag check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 该消息中包含一个视频的信息。
    /// </summary>
    public class UploadVideoMessage : DictionaryMessage
    {
        /// <summary>
        /// 视频的Id
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 视频的标题
        /// </summary>
        public string Title { get; }
        /// <summary>
        /// 视频封面
        /// </summary>
        public string PosterToken { get; }
        /// <summary>
        /// 视频的时长
        /// </summary>
        public int Duration { get; }
        /// <summary>
        /// 视频的大小
        /// </summary>
        public int Size { get; }
        /// <summary>
        /// 视频的描述
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// 视频的URL
        /// </summary>
        public string Url { get; }
        /// <summary>
        /// 视频的重要程度
        /// </summary>
        public VideoImportance Importance { get; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; }
        /// <summary>
        /// 创建者Id
        /// </summary>
        public string CreatorId { get; }
        /// <summary>
        /// 视频权限
        /// </summary>
        public VideoPermissions Permissions { get; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; }
        /// <summary>
        /// 可以观看该视频的用户Id列表
        /// </summary>
        public IReadOnlyList<string> UserIds { get; set; }
        /// <summary>
        /// 视频可以关联的课程
        /// </summary>
        public IReadOnlyList<UploadVideoLinkCourseInfoMessage> Courses { get; set; }

        /// <summary>
        /// 初始化UploadVideoMessage类的新实例。
        /// </summary>
        /// <param name="id">视频的Id。</param>
        /// <param name="title">视频的标题。</param>
        /// <param name="poster">视频封面</param>
        /// <param name="duration">视频的时长。</param>
        /// <param name="description">视频的描述。</param>
        /// <param name="url">视频的URL。</param>
        /// <param name="importance">视频的重要程度。</param>
        /// <param name="creatorId">创建者Id。</param>
        /// <param name="permissions">视频权限</param>
        /// <param name="createTime">创建时间。</param>
        /// <param name="updateTime">更新时间</param>
        /// <param name="userIds">可以观看该视频的用户Id列表。</param>
        /// <param name="courses">视频可以关联的课程。</param>
        public UploadVideoMessage(string id, string title, string poster, int duration, string description, string url, VideoImportance importance, string creatorId, VideoPermissions permissions, DateTime createTime,DateTime updateTime, IReadOnlyList<string> userIds, IReadOnlyList<UploadVideoLinkCourseInfoMessage> courses)
            : base(VideoTags.UploadVideoMessage)
        {
            // The poster parameter is stored as PosterToken and later written under
            // VideoTags.VideoPoster.
            Id = id;
            Title = title;
            PosterToken = poster;
            Duration = duration;
            Url = url;
            Importance = importance;
            CreatorId = creatorId;
            Permissions = permissions;
            UserIds = userIds;
            Courses = courses;
            this.CreateTime = createTime;
            this.UpdateTime = updateTime;
            Description = description;

            // Every scalar goes under its own tag. The reading constructor must ask for the same
            // tag with the same element type (StringElement, IntegerElement or DateTimeElement),
            // so changing a type here needs the matching change there.
            AddMessage(VideoTags.Id, new StringElement(id));
            AddMessage(VideoTags.Title, new StringElement(title));
            AddMessage(VideoTags.VideoPoster, new StringElement(poster));
            AddMessage(VideoTags.Duration, new IntegerElement(duration));
            AddMessage(VideoTags.VideoUrl, new StringElement(url));
            AddMessage(VideoTags.Description, new StringElement(description));
            // Importance and permissions are sent as their enum integer values and cast back on
            // read with no range check. This makes the numeric values of VideoImportance and
            // VideoPermissions part of the message format.
            AddMessage(VideoTags.VideoImportance, new IntegerElement((int)importance));
            AddMessage(VideoTags.CreateUserId, new StringElement(creatorId));
            AddMessage(VideoTags.VideoPermissions, new IntegerElement((int)permissions));
            // Both times are handed to DateTimeElement as given; their DateTime kind is not
            // adjusted here.
            AddMessage(VideoTags.CreateTime, new DateTimeElement(createTime));
            AddMessage(VideoTags.UpdateTime, new DateTimeElement(updateTime));

            // Viewer ids are not nested messages. Each id is a bare StringElement under
            // VideoTags.UserId inside the list, which is why the reader casts each entry's Element
            // instead of calling a Convert method. A null userIds throws here.
            var userList = new ListElement();
            foreach (var userId in userIds)
            {
                userList.AddMessage(VideoTags.UserId, new StringElement(userId));
            }
            this.AddMessage(VideoTags.UserIds, userList);

            // Courses are nested whole, each under its own tag. A null courses throws in this
            // foreach, so pass an empty list when there are none.
            var courseList = new ListElement();
            foreach(var course in courses)
            {
                courseList.AddMessage(course);
            }
            this.AddMessage(VideoTags.UploadVideoLinkCourseMessages, courseList);
        }

        /// <summary>
        /// 根据消息初始化UploadVideoMessage类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        public UploadVideoMessage(Message message)
            : base(message)
        {
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
            this.Title = this.GetElement<StringElement>(VideoTags.Title).Value;
            this.PosterToken = this.GetElement<StringElement>(VideoTags.VideoPoster).Value;
            this.Duration = this.GetElement<IntegerElement>(VideoTags.Duration).Value;
            this.Description = this.GetElement<StringElement>(VideoTags.Description).Value;
            this.Url = this.GetElement<StringElement>(VideoTags.VideoUrl).Value;
            this.Importance = (VideoImportance)this.GetElement<IntegerElement>(VideoTags.VideoImportance).Value;
            this.CreatorId = this.GetElement<StringElement>(VideoTags.CreateUserId).Value;
            this.Permissions = (VideoPermissions)this.GetElement<IntegerElement>(VideoTags.VideoPermissions).Value;
            this.CreateTime = this.GetElement<DateTimeElement>(VideoTags.CreateTime).Value;
            this.UpdateTime = this.GetElement<DateTimeElement>(VideoTags.UpdateTime).Value;

            // Each entry's Element is cast to StringElement, so a list entry of any other element
            // type throws InvalidCastException here. Ids come back in the order written; for
            // example, ids "a" then "b" give a two-item array with "a" first.
            this.UserIds = this.GetElement<ListElement>(VideoTags.UserIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
            // Course entries go through UploadVideoLinkCourseInfoMessage.Convert, which logs and
            // returns null for a bad entry. So Courses can hold nulls, but one bad course does not
            // make this constructor fail.
            this.Courses = this.GetElement<ListElement>(VideoTags.UploadVideoLinkCourseMessages).Value.Select(UploadVideoLinkCourseInfoMessage.Convert).ToList();
        }

        /// <summary>
        /// 将消息转换为UploadVideoMessage类的实例。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>UploadVideoMessage.如果 TAG 不对应，则为空。</returns>
        public static UploadVideoMessage Convert(Message message)
        {
            // Any other tag gives null. This Convert has no try/catch, so an exception while
            // reading a field reaches the caller.
            if (message.Tag == VideoTags.UploadVideoMessage)
            {
                return new UploadVideoMessage(message);
            }
            return null;
        }
    }
}
