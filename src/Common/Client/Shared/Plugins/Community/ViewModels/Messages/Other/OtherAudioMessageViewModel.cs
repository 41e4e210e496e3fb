using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// Another user's audio message. Touching plays it; touched with true (the auto-play queue)
    /// the call returns when it has ended. Each one is offered to the auto-play queue, which
    /// keeps it only while a live video plays.
    /// </summary>
    internal class OtherAudioMessageViewModel : UserMessageBaseViewModel
    {
        private readonly string _audioToken;

        public OtherAudioMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
            int durationInSeconds;
            AudioMessageParameter.TryParseContent(message.Content, out _audioToken, out durationInSeconds);
            AutoPlayAudioQueue.Instance.Inqueue(this);
        }

        protected override void OnTouch(object obj)
        {
            ChatFileHelper.PlayAudio(_audioToken, Equals(obj, true));
        }
    }
}
