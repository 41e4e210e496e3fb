using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// The line a talk another user started leaves when it ends: "LIVETALKING:mode:information",
    /// such as "Video:TalkTime 01:15" or "Speech:HasCancelled".
    /// </summary>
    internal class OtherLiveTalkingMessageViewModel : UserMessageBaseViewModel
    {
        public OtherLiveTalkingMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
        }
    }
}
