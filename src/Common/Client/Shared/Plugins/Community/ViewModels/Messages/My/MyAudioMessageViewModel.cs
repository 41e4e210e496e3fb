/*
 * Shows an audio message sent by this account, decoding the audio token and the duration from the
 * stored content once. A touch plays the audio, except when the message failed to send or speaking
 * was not permitted; in those cases the base class's touch handling runs instead.
 * GetMessageParameter rebuilds the content from the same token and duration.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// Own audio message; touching plays it, or resends it when sending failed.
    /// </summary>
    internal class MyAudioMessageViewModel : MyMessageBaseViewModel
    {
        private readonly string _audioToken;

        public int DurationInSeconds { get; }

        public MyAudioMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, message.Status, message.TransferId)
        {
            int durationInSeconds;
            // The result of the parse is not checked; the token and duration come from the out
            // values either way.
            AudioMessageParameter.TryParseContent(message.Content, out _audioToken, out durationInSeconds);
            DurationInSeconds = durationInSeconds;
        }

        protected override void OnTouch(object obj)
        {
            if (Status == MessageStatus.SendFail || Status == MessageStatus.NoPermissionSpeaking)
            {
                base.OnTouch(obj);
                return;
            }
            // Equals(obj, true) is true only when the parameter is a boxed bool true; any other
            // parameter, including null, passes false.
            ChatFileHelper.PlayAudio(_audioToken, Equals(obj, true));
        }

        protected override IMessageContentParameter GetMessageParameter(string messageId, string chatTableId)
        {
            return new AudioMessageParameter(messageId, chatTableId, _audioToken, DurationInSeconds);
        }
    }
}
