/*
 * Shows an audio message kept only on this device, under the account's translated own name and
 * avatar; the audio token is parsed once and played on touch. It derives from
 * UserMessageBaseViewModel, so a touch has no resend branch.
 */
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// An audio message of this account kept only locally; touching plays it.
    /// </summary>
    internal class SelfAudioMessageViewModel : UserMessageBaseViewModel
    {
        private readonly string _audioToken;

        public SelfAudioMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, TranslateHelper.Translate("Myself"), UserAvatarHelper.GetMyAvatar())
        {
            int durationInSeconds;
            AudioMessageParameter.TryParseContent(message.Content, out _audioToken, out durationInSeconds);
        }

        protected override void OnTouch(object obj)
        {
            // Passes true only when the command parameter is a boxed bool true.
            ChatFileHelper.PlayAudio(_audioToken, Equals(obj, true));
        }
    }
}
