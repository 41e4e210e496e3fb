using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// The line a talk this account started leaves when it ends: "SENDLIVETALKING:mode:information",
    /// such as "Video:TalkTime 01:15" or "Speech:HasCancelled". It is only kept locally.
    /// </summary>
    internal class MyLiveTalkingMessageViewModel : UserMessageBaseViewModel
    {
        public MyLiveTalkingMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, TranslateHelper.Translate("Myself"), UserAvatarHelper.GetMyAvatar())
        {
        }
    }
}
