/*
 * Shows another user's text message, with the text parsed once from the content; when parsing
 * fails, Text stays null.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// Another user's text message.
    /// </summary>
    internal class OtherTextMessageViewModel : UserMessageBaseViewModel, ITextMessageViewModel
    {
        public string Text { get; }

        public OtherTextMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
            string text;
            if (TextMessageParameter.TryParseContent(message.Content, out text))
            {
                Text = text;
            }
        }
    }
}
