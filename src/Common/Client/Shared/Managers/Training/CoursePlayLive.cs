/*
 * Resolves the pull URL for a course live stream whenever its IsLive flag changes. Going offline
 * only calls RaiseOnIsLiveChanged; going live takes the recorder path for RecordLive instances and
 * the student path otherwise, each reading its state from the training manager. On either path,
 * the instance that is the terminal live and has type TerminalLive asks ILiveUSManager to play the
 * terminal video and takes the URL of the TerminalChannel notification; other instances need a
 * current course, and the terminal instance then uses that course's terminal channel pull URL. Any
 * missing piece calls RaiseOnIsLiveChanged and returns before base.OnIsLiveChanged, and exceptions
 * are logged rather than thrown.
 */
using System;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class CoursePlayLive : PlayLive
    {
        /// <summary>
        /// Together with this instance being the terminal live, TerminalLive selects the
        /// ILiveUSManager lookup over the course's pull URL.
        /// </summary>
        public LiveDataSourceType LiveDataSourceType { get; set; }
        /// <summary>
        /// Passed to PlayTerminalVideo to pick the terminal whose video is requested.
        /// </summary>
        public string TerminalId { get; set; }
        protected override void OnIsLiveChanged()
        {
            try
            {
                if (IsLive == false)
                {
                    RaiseOnIsLiveChanged();
                }
                else
                {
                    // RecordLive is checked at run time, so this one override serves both the
                    // recorder and the student lives.
                    if (this is RecordLive)
                    {
                        OnRecordLive();
                    }
                    else
                    {
                        OnStudentLive();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.WriteLineError($"Course Live Changed :{exception}");
            }
        }

        private void OnStudentLive()
        {
            var trainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            var studentLive = trainingManager.StudentLive;
            var terminal = studentLive.Terminal;
            if (terminal == this && LiveDataSourceType == LiveDataSourceType.TerminalLive)
            {
                var liveusManager = AppManager.Instance.GetManager<ILiveUSManager>();
                var playTerminalVideoRet = liveusManager.PlayTerminalVideo(TerminalId);
                if (playTerminalVideoRet == null || playTerminalVideoRet.Status == false)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                // Only the notification described as TerminalChannel is used; a reply without one
                // ends the switch just like a failed call.
                var urlNotify = playTerminalVideoRet.ChannelDatass.UrlNotifications.FirstOrDefault(x => x.Description == ChannelDescription.TerminalChannel);
                if (urlNotify == null)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                this.LiveUrl = urlNotify.LiveUrl;
            }
            else
            {
                var localCourse = trainingManager.StudentLive.CurrentCourse;
                if (localCourse == null)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                // Non-terminal instances keep their current LiveUrl but still reach
                // base.OnIsLiveChanged below.
                if (terminal == this)
                {
                    LiveUrl = localCourse.TerminalChannel.PullUrl;
                }
            }
            base.OnIsLiveChanged();

            // Runs after base so the mobile main live copies the selected live's URL, or null when
            // nothing is selected; the recorder path has no such step.
            var mobile = studentLive.MobileMainLive;
            if (mobile != null)
            {
                mobile.LiveUrl = studentLive.SelectedLive?.LiveUrl;
            }
        }

        private void OnRecordLive()
        {
            var trainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            var terminal = trainingManager.RecorderLive.Terminal;
            if (terminal == this && LiveDataSourceType == LiveDataSourceType.TerminalLive)
            {
                var liveusManager = AppManager.Instance.GetManager<ILiveUSManager>();
                var playTerminalVideoRet = liveusManager.PlayTerminalVideo(TerminalId);
                // As on the student path, a null or failed reply is rejected here.
                if (playTerminalVideoRet == null || playTerminalVideoRet.Status == false)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                var urlNotify = playTerminalVideoRet.ChannelDatass.UrlNotifications.FirstOrDefault(x => x.Description == ChannelDescription.TerminalChannel);
                if (urlNotify == null)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                this.LiveUrl = urlNotify.LiveUrl;
            }
            else
            {
                var localCourse = trainingManager.RecorderLive.CurrentCourse;
                if (localCourse == null)
                {
                    RaiseOnIsLiveChanged();
                    return;
                }
                if (terminal == this)
                {
                    LiveUrl = localCourse.TerminalChannel.PullUrl;
                }
            }
            base.OnIsLiveChanged();
        }
    }
}
