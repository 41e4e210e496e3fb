/*
 * View model for a plain text message sent by the current user. The constructor extracts the text
 * from the stored content, and a resend wraps the same text in a new text parameter.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.Managers;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    internal class MyTextMessageViewModel : MyMessageBaseViewModel,
        ITextMessageViewModel
    {
        private string _text;
        public string Text
        {
            get { return this._text; }
            protected set
            {
                // Change notification fires only when the text actually differs.
                if (this._text != value)
                {
                    this._text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        public MyTextMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, message.Status, message.TransferId)
        {
            string text;
            // If the content does not parse, Text stays null and a resend passes that null into
            // TextMessageParameter.
            if (TextMessageParameter.TryParseContent(message.Content, out text))
            {
                this.Text = text;
            }
        }

        protected override IMessageContentParameter GetMessageParameter(string messageId, string chatTableId)
        {
            return new TextMessageParameter(messageId, chatTableId, this.Text);
        }
    }
}
