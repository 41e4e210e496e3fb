using System;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Audio and video talks between the members of a chat table.
    /// </summary>
    public interface ILiveTalking : IFeature, IDisposable
    {
        ClientLeaf CreateLiveTalkingClientLeaf();

        bool StartLiveTalking(string chatTableId, string senderId, string targetId, LiveTalkingMode liveTalkingMode);

        void RejectLiveTalking(string chatTableId);

        void CancelLiveTalking(string chatTableId, string senderId);

        void AcceptLiveTalking(string chatTableId);
    }
}
