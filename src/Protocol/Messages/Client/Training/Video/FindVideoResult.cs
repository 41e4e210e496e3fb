/*
 * Describes one video for a lookup by id: its text fields, poster token, permissions, the users
 * who may watch it and the courses it can link to. The value constructor keeps each value in a
 * property and writes it under a VideoTags key. Users and courses are nested in two separate list
 * elements. The message constructor reads the same keys back and rebuilds both lists through the
 * item types' Convert methods. Convert checks the tag before building from a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 根据视频id查找视频信息结果。
    /// </summary>
    public class FindVideoResult : DictionaryMessage
    {
        /// <summary>
        /// 视频的Id。
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 视频封面
        /// </summary>
        public string PosterToken { get; }

        /// <summary>
        /// 视频的标题。
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// 简介
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// 视频权限。
        /// </summary>
        public VideoPermissions Permissions { get; }

        /// <summary>
        /// 可以观看该视频的用户。
        /// </summary>
        public IReadOnlyList<UploadVideoUserInfoMessage> UserInfos { get; set; }

        /// <summary>
        /// 视频可以关联的课程。
        /// </summary>
        public IReadOnlyList<UploadVideoLinkCourseInfoMessage> Courses { get; set; }

        /// <summary>
        /// 初始化FindVideoResult类的新实例。
        /// </summary>
        /// <param name="id">视频的Id。</param>
        /// <param name="title">视频的标题。</param>
        /// <param name="description">视频简介。</param>
        /// <param name="posterToken">视频封面</param>
        /// <param name="permissions">视频权限。</param>
        /// <param name="userInfos">可以观看该视频的用户。</param>
        /// <param name="courses">视频可以关联的课程。</param>
        public FindVideoResult(string id, string title, string description, string posterToken, VideoPermissions permissions, IReadOnlyList<UploadVideoUserInfoMessage> userInfos, IReadOnlyList<UploadVideoLinkCourseInfoMessage> courses)
            : base(VideoTags.FindVideoResult)
        {
            Id = id;
            Title = title;
            Description = description;
            Permissions = permissions;
            UserInfos = userInfos;
            Courses = courses;
            PosterToken = posterToken;
           
            // The parameters come in the order id, title, description, posterToken, which differs
            // from the property order. The poster token is written under VideoTags.VideoPoster.
            this.AddMessage(VideoTags.Id, new StringElement(id));
            this.AddMessage(VideoTags.Title, new StringElement(title));
            this.AddMessage(VideoTags.Description, new StringElement(description));
            this.AddMessage(VideoTags.VideoPoster, new StringElement(posterToken));
            // Permissions travel as the enum's integer value and are cast back on read. This makes
            // the numeric values of VideoPermissions part of what these messages mean.
            this.AddMessage(VideoTags.VideoPermissions, new IntegerElement((int)permissions));

            // Users and courses go into separate lists under their own tags. A null userInfos or
            // courses throws in its foreach before the message is complete, so pass empty lists
            // for none.
            var userList = new ListElement();
            foreach (var user in userInfos)
            {
                userList.AddMessage(user);
            }
            this.AddMessage(VideoTags.UploadVideoUserInfoMessages, userList);

            var courseList = new ListElement();
            foreach (var course in courses)
            {
                courseList.AddMessage(course);
            }
            this.AddMessage(VideoTags.UploadVideoLinkCourseMessages, courseList);
        }

        /// <summary>
		/// 根据消息初始化FindVideoResult类的新实例。
        /// </summary>
        /// <param name="message">消息。</param>
        public FindVideoResult(Message message)
            : base(message)
        {
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
            this.Title = this.GetElement<StringElement>(VideoTags.Title).Value;
            this.Description = this.GetElement<StringElement>(VideoTags.Description).Value;
            this.PosterToken = this.GetElement<StringElement>(VideoTags.VideoPoster).Value;
            // The integer is cast straight to VideoPermissions, with no check that it is a defined
            // member.
            this.Permissions = (VideoPermissions)this.GetElement<IntegerElement>(VideoTags.VideoPermissions).Value;

            // Each entry goes through UploadVideoUserInfoMessage.Convert. That method returns null
            // for a wrong tag, and logs and returns null when reading fails. So UserInfos can hold
            // null entries where items were bad, and this constructor does not fail because of one
            // of them.
            this.UserInfos = this.GetElement<ListElement>(VideoTags.UploadVideoUserInfoMessages).Value
                    .Select(UploadVideoUserInfoMessage.Convert)
                    .ToList();

            // Course entries are handled the same way through
            // UploadVideoLinkCourseInfoMessage.Convert, so Courses can also contain null entries.
            this.Courses = this.GetElement<ListElement>(VideoTags.UploadVideoLinkCourseMessages).Value
                .Select(UploadVideoLinkCourseInfoMessage.Convert)
                .ToList();

        }

        /// <summary>
        /// 将消息转换为FindVideoResult。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>FindVideoResult。</returns>
        public static FindVideoResult Convert(Message message)
        {
            // A message with any other tag gives null. Both constructors are public, so building
            // from a message directly skips this check.
            if (message.Tag == VideoTags.FindVideoResult)
            {
                return new FindVideoResult(message);
            }
            return null;
        }
    }

}
