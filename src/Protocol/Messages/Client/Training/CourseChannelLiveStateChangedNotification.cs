/*
 * Reports the live state of one course: separate on/off flags for screen, camera and terminal
 * live, plus whether the teacher is offline. The public constructor stores the flags and adds each
 * one as a tagged element under the CourseChannelLiveStateChangedNotification tag. Convert checks
 * that tag, and the private constructor reads all five values back.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
   /// <summary>
   /// 通道直播状态变更通知
   /// </summary>
    class CourseChannelLiveStateChangedNotification : DictionaryMessage
    {
        /// <summary>
        /// 获取课程的Id。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 获取屏幕直播的状态。true为开启屏幕直播，false为关闭屏幕直播。
        /// </summary>
        public bool ScreenActive { get; }

        /// <summary>
        /// 获取摄像头直播的状态。true为开启摄像头直播，false为关闭摄像头直播。
        /// </summary>
        public bool CameraActive { get; }

        /// <summary>
        /// 获取终端直播的状态。true为开启终端直播，false为关闭终端直播。
        /// </summary>
        public bool TerminalActive { get; }

        /// <summary>
        /// 获取教师是否离线。
        /// </summary>
        public bool IsTeacherOffline { get; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="screenActive"></param>
        /// <param name="cameraActive"></param>
        /// <param name="terminalActive"></param>
        /// <param name="isTeacherOffline"></param>
        public CourseChannelLiveStateChangedNotification(string courseId, bool screenActive,
            bool cameraActive, bool terminalActive, bool isTeacherOffline = false)
            : base(TrainingTags.CourseChannelLiveStateChangedNotification)
        {
            CourseId = courseId;
            ScreenActive = screenActive;
            CameraActive = cameraActive;
            TerminalActive = terminalActive;
            // isTeacherOffline defaults to false, and its element is added either way. A message
            // built without that argument therefore still carries the tag that the parsing
            // constructor reads.
            IsTeacherOffline = isTeacherOffline;

            // The three live flags are independent. For example, screenActive true, cameraActive
            // false and terminalActive false sends screen live on with camera and terminal live
            // off in one message.
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.ScreenActive, new BoolElement(ScreenActive));
            AddMessage(TrainingTags.CameraActive, new BoolElement(CameraActive));
            AddMessage(TrainingTags.TerminalActive, new BoolElement(TerminalActive));
            AddMessage(TrainingTags.IsTeacherOffline, new BoolElement(IsTeacherOffline));
        }

        /// <summary>
        /// 构建一个CourseChannelLiveStateChangedNotification实例。
        /// </summary>
        /// <param name="message">用于构建CourseChannelLiveStateChangedNotification实例的Message对象。</param>
        private CourseChannelLiveStateChangedNotification(Message message)
            : base(message)
        {
            // All five elements are read with no presence check, so the Message is expected to
            // hold every tag just as the public constructor writes them.
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            ScreenActive = GetElement<BoolElement>(TrainingTags.ScreenActive).Value;
            CameraActive = GetElement<BoolElement>(TrainingTags.CameraActive).Value;
            TerminalActive = GetElement<BoolElement>(TrainingTags.TerminalActive).Value;
            IsTeacherOffline = GetElement<BoolElement>(TrainingTags.IsTeacherOffline).Value;
        }

        /// <summary>
        /// 作为被动转换函数，由Message构建CourseChannelLiveStateChangedNotification对象。
        /// </summary>
        /// <param name="message">用于构建CourseChannelLiveStateChangedNotification实例的Message对象。</param>
        /// <returns>如果解析成功，则返回一个CourseChannelLiveStateChangedNotification对象，否则，返回null。</returns>
        public static CourseChannelLiveStateChangedNotification Convert(Message message)
        {
            // Any other tag yields null before any element is read.
            if (message.Tag != TrainingTags.CourseChannelLiveStateChangedNotification)
                return null;
            return new CourseChannelLiveStateChangedNotification(message);
        }
    }
}
