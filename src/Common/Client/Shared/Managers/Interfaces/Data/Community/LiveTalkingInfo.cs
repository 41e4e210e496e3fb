using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community
{
    /// <summary>
    /// A talk between two members of a chat table. The camera URLs are seen from this account:
    /// it pushes its camera to SelfCameralUrl and pulls the other side from OtherCameraUrl.
    /// </summary>
    public class LiveTalkingInfo
    {
        public string ChatTableId { get; }

        public string SenderId { get; set; }

        public string TargetId { get; set; }

        public LiveTalkingMode LiveTalkingMode { get; set; }

        public bool IsFromSelf { get; }

        public string SelfCameralUrl { get; set; }

        public string OtherCameraUrl { get; set; }

        public LiveTalkingState State { get; set; }

        public bool IsStarted { get; set; }

        public DateTime StartedTime { get; set; }

        /// <summary>
        /// The login source the talk was answered from.
        /// </summary>
        public LoginSource AnsweredSource { get; set; }

        public LiveTalkingInfo(string chatTableId, LiveTalkingMode liveTalkingMode, string senderId, string targetId, bool isFromSelf,
            string selfCameralUrl, string otherCameraUrl)
        {
            ChatTableId = chatTableId;
            LiveTalkingMode = liveTalkingMode;
            SenderId = senderId;
            TargetId = targetId;
            IsFromSelf = isFromSelf;
            SelfCameralUrl = selfCameralUrl;
            OtherCameraUrl = otherCameraUrl;
        }
    }
}
