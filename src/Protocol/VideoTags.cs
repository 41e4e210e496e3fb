/*
 * Defines the video message tags: VideoTag hands a VideoTagId's integer value, its enum name and a
 * TransferType to the MessageTag base, and VideoTags keeps one internal static property per tag.
 * InitializeTags fills every property in one pass and then sets _initialized, so repeated calls
 * keep the first set of instances, and the properties read null until the first call. Unlike the
 * upgrade registry, the properties are internal while the initializer is public. Containers use
 * Dictionary, plural collections use List, and single values use String, Integer or DateTime.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    class VideoTag : MessageTag
    {
        /// <summary>
        /// The tag's number comes from casting tagId to int and its name from tagId.ToString(), so
        /// renaming a VideoTagId member changes the tag name, and the number follows whatever value
        /// the enum gives that member.
        /// </summary>
        public VideoTag(VideoTagId tagId, TransferType type)
            : base((int)tagId, tagId.ToString(), type)
        {
        }
    }
    class VideoTags
    {
        #region MessageTags
        /// <summary>
        /// Guards InitializeTags; it becomes true only after all the assignments in that method
        /// have completed.
        /// </summary>
        static bool _initialized;

        /// <summary>
        /// Each property in this region is null until InitializeTags has run, and only that method
        /// can assign it.
        /// </summary>
        internal static MessageTag Id { get; private set; }
        internal static MessageTag VideoInfo { get; private set; }

        internal static MessageTag AddVideoRequest { get; private set; }
        internal static MessageTag AddVideoResult { get; private set; }
        internal static MessageTag UploadVideoMessage { get; private set; }
        internal static MessageTag UploadVideoLinkCourseInfoMessage { get; private set; }
        internal static MessageTag VideoPoster { get; private set; }
        internal static MessageTag VideoImportance { get; private set; }
        internal static MessageTag VideoPermissions { get; private set; }
        internal static MessageTag UploadVideoLinkCourseMessages { get; private set; }

        internal static MessageTag VideoUrl { get; private set; }
        internal static MessageTag Name { get; private set; }
        internal static MessageTag Title { get; private set; }
        internal static MessageTag Duration { get; private set; }
        internal static MessageTag CreateTime { get; private set; }
        internal static MessageTag UpdateTime { get; private set; }
        /// <summary>
        /// CreateUserId is declared in this group but assigned beside PageIndex and PageSize in
        /// InitializeTags; the order of assignments does not matter because none of them reads
        /// another.
        /// </summary>
        internal static MessageTag CreateUserId { get; private set; }
        internal static MessageTag UserId { get; private set; }
        /// <summary>
        /// UserIds is the List counterpart of the String-typed UserId.
        /// </summary>
        internal static MessageTag UserIds { get; private set; }
        internal static MessageTag VideoFilter { get; private set; }
        internal static MessageTag Keyword { get; private set; }

        internal static MessageTag FindVideosByUserIdRequest { get; private set; }
        internal static MessageTag UploadVideoMessages { get; private set; }
        internal static MessageTag FindVideosByUserIdResult { get; private set; }
        internal static MessageTag PageIndex { get; private set; }
        internal static MessageTag PageSize { get; private set; }
        internal static MessageTag Description { get; private set; }

        internal static MessageTag FindVideosResult { get; private set; }
        internal static MessageTag FindVideosRequest { get; private set; }
        internal static MessageTag FindVideoResult { get; private set; }
        internal static MessageTag FindVideoRequest { get; private set; }

        internal static MessageTag RemoveVideoRequest { get; private set; }
        internal static MessageTag UploadVideoUserInfoMessage { get; private set; }
        internal static MessageTag UploadVideoUserInfoMessages { get; private set; }

        internal static MessageTag FindFeaturesRequest { get; private set; }
        internal static MessageTag FindFeaturesResult { get; private set; }
        internal static MessageTag Feature { get; private set; }
        internal static MessageTag Features { get; private set; }

        internal static MessageTag GetUploadVideoSettingRequest { get; private set; }
        internal static MessageTag GetUploadVideoSettingResult { get; private set; }
        internal static MessageTag StorageProvide { get; private set; }
        internal static MessageTag SettingInfo { get; private set; }
        #endregion
        public static void InitializeTags()
        {
            if (!_initialized)
            {
                // Id and VideoInfo are both plain String tags, not Dictionary ones.
                Id = new VideoTag(VideoTagId.Id, TransferType.String);
                VideoInfo = new VideoTag(VideoTagId.VideoInfo, TransferType.String);

                AddVideoRequest = new VideoTag(VideoTagId.AddVideoRequest, TransferType.Dictionary);
                AddVideoResult = new VideoTag(VideoTagId.AddVideoResult, TransferType.Dictionary);
                UploadVideoMessage = new VideoTag(VideoTagId.UploadVideoMessage, TransferType.Dictionary);
                UploadVideoLinkCourseInfoMessage = new VideoTag(VideoTagId.UploadVideoLinkCourseInfoMessage, TransferType.Dictionary);
                VideoPoster = new VideoTag(VideoTagId.VideoPoster, TransferType.String);
                // Importance and permissions travel as Integer, while the poster beside them is a
                // String.
                VideoImportance = new VideoTag(VideoTagId.VideoImportance, TransferType.Integer);
                VideoPermissions = new VideoTag(VideoTagId.VideoPermissions, TransferType.Integer);
                // The plural message tags in this method, this one, UploadVideoMessages and
                // UploadVideoUserInfoMessages, are List, while their singular forms are
                // Dictionary.
                UploadVideoLinkCourseMessages = new VideoTag(VideoTagId.UploadVideoLinkCourseMessages, TransferType.List);

                VideoUrl = new VideoTag(VideoTagId.VideoUrl, TransferType.String);
                Name = new VideoTag(VideoTagId.Name, TransferType.String);
                Title = new VideoTag(VideoTagId.Title, TransferType.String);
                Duration = new VideoTag(VideoTagId.Duration, TransferType.Integer);
                // Both timestamps use DateTime rather than String.
                CreateTime = new VideoTag(VideoTagId.CreateTime, TransferType.DateTime);
                UpdateTime = new VideoTag(VideoTagId.UpdateTime, TransferType.DateTime);
                UserId = new VideoTag(VideoTagId.UserId, TransferType.String);
                UserIds = new VideoTag(VideoTagId.UserIds, TransferType.List);
                // The filter is a Dictionary, while the keyword next to it is a single String.
                VideoFilter = new VideoTag(VideoTagId.VideoFilter, TransferType.Dictionary);
                Keyword = new VideoTag(VideoTagId.Keyword, TransferType.String);

                FindVideosByUserIdRequest = new VideoTag(VideoTagId.FindVideosByUserIdRequest, TransferType.Dictionary);
                UploadVideoMessages = new VideoTag(VideoTagId.UploadVideoMessages, TransferType.List);

                FindVideosByUserIdResult = new VideoTag(VideoTagId.FindVideosByUserIdResult, TransferType.Dictionary);
                // Paging values are Integer tags, as is Duration above.
                PageIndex = new VideoTag(VideoTagId.PageIndex, TransferType.Integer);
                PageSize = new VideoTag(VideoTagId.PageSize, TransferType.Integer);
                CreateUserId = new VideoTag(VideoTagId.CreateUserId, TransferType.String);
                Description = new VideoTag(VideoTagId.Description, TransferType.String);

                FindVideosResult = new VideoTag(VideoTagId.FindVideosResult, TransferType.Dictionary);
                FindVideosRequest = new VideoTag(VideoTagId.FindVideosRequest, TransferType.Dictionary);
                FindVideoResult = new VideoTag(VideoTagId.FindVideoResult, TransferType.Dictionary);
                FindVideoRequest = new VideoTag(VideoTagId.FindVideoRequest, TransferType.Dictionary);

                RemoveVideoRequest = new VideoTag(VideoTagId.RemoveVideoRequest, TransferType.Dictionary);
                UploadVideoUserInfoMessage = new VideoTag(VideoTagId.UploadVideoUserInfoMessage, TransferType.Dictionary);
                UploadVideoUserInfoMessages = new VideoTag(VideoTagId.UploadVideoUserInfoMessages, TransferType.List);

                FindFeaturesRequest = new VideoTag(VideoTagId.FindFeaturesRequest, TransferType.Dictionary);
                FindFeaturesResult = new VideoTag(VideoTagId.FindFeaturesResult, TransferType.Dictionary);
                // Feature is a Dictionary and Features a List, matching the singular and plural
                // pattern of the message tags.
                Feature = new VideoTag(VideoTagId.Feature, TransferType.Dictionary);
                Features = new VideoTag(VideoTagId.Features, TransferType.List);

                GetUploadVideoSettingRequest = new VideoTag(VideoTagId.GetUploadVideoSettingRequest, TransferType.Dictionary);
                GetUploadVideoSettingResult = new VideoTag(VideoTagId.GetUploadVideoSettingResult, TransferType.Dictionary);
                // Both setting values are String, whereas the request and result tags just above
                // are Dictionary.
                StorageProvide = new VideoTag(VideoTagId.StorageProvide, TransferType.String);
                SettingInfo = new VideoTag(VideoTagId.SettingInfo, TransferType.String);

                // Set last so that an exception from any constructor above leaves the flag false
                // and a later call rebuilds every tag.
                _initialized = true;
            }
        }
    }
}
