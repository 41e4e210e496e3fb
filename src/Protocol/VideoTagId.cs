/*
 * Internal tag numbers for video messages and fields, set explicitly from 320001 to 320042. The
 * add, find, remove and upload requests and results sit in the same sequence as field tags such as
 * Title, PageIndex and Keyword.
 */
namespace Alsaren.miviVel.Protocol
{
	/// <summary>
	/// Values rise by one in the order declared, with no gaps, so the next tag is 320043. Requests
	/// and their results are not always next to each other: FindVideosByUserIdRequest is 320022 and
	/// its result is 320024.
	/// </summary>
	internal enum VideoTagId {
		Id=  320001,
		VideoInfo = 320002,
		AddVideoRequest = 320003,
		AddVideoResult = 320004,
		UploadVideoMessage = 320005,
		UploadVideoLinkCourseInfoMessage = 320006,
		VideoPoster = 320007,
		VideoImportance = 320008,
		VideoPermissions = 320009,
		UploadVideoLinkCourseMessages = 320010,
		VideoUrl = 320011,
		Name = 320012,
		Title = 320013,
		Duration = 320014,
		CreateTime = 320015,
		UpdateTime = 320016,
		CreateUserId = 320017,
		UserId = 320018,
		UserIds = 320019,
		VideoFilter = 320020,
		Keyword = 320021,
				
		FindVideosByUserIdRequest = 320022,
		UploadVideoMessages = 320023,
		FindVideosByUserIdResult = 320024,
		PageIndex = 320025,
		PageSize = 320026,
		Description = 320027,

		FindVideosResult = 320028,
		FindVideosRequest = 320029,
		FindVideoResult = 320030,
		FindVideoRequest = 320031,
		RemoveVideoRequest = 320032,
		UploadVideoUserInfoMessage = 320033,
		UploadVideoUserInfoMessages = 320034,
		FindFeaturesRequest = 320035,
		FindFeaturesResult = 320036,
		Feature = 320037,
		Features = 320038,
		GetUploadVideoSettingRequest = 320039,
		GetUploadVideoSettingResult = 320040,
		StorageProvide = 320041,
		SettingInfo = 320042

	}
}
