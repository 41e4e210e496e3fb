using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Manages the audio and video talk of a chat.
    /// </summary>
    public interface ILiveTalkingManager : IClientManager
    {
        /// <summary>
        /// The argument is the chat table id.
        /// </summary>
        event EventHandler<string> ChatLiveStarted;

        event EventHandler<LiveTalkingInfo> StartLiveTalkingReceived;

        event EventHandler<LiveTalkingInfo> AcceptLiveTalkingReceived;

        /// <summary>
        /// The argument is the chat table id.
        /// </summary>
        event EventHandler<string> CancelLiveTalkingReceived;

        LiveTalkingInfo CurrentLiveTalking { get; }

        PushLive SelfCameraLive { get; }

        ChatPlayLive OtherCameraLive { get; }

        Task<bool> StartLiveTalking(string chatTableId, string senderId, string targetId, LiveTalkingMode liveTalkingMode);

        Task CancelCurrentLiveTalking();

        Task AcceptLiveTalking(string chatTableId);

        Task RejectLiveTalking(string chatTableId);

        void StartLive();

        void SwitchCamera();

        void SetMute();

        void StopLivetalkingWhenLogOff();
    }
}
