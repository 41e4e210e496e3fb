/*
 * View model for a live-stream message sent by the current user, whose content names a terminal.
 * The constructor splits that content into a terminal id and a display name. Touching the message
 * either resends a failed send or raises PlayLive, and a resend rebuilds the same colon-joined
 * content from the two properties.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    internal class MyLiveMessageViewModel : MyMessageBaseViewModel,
        ILiveMessageViewModel
    {
        public string TerminalId { get; }
        public string TerminalDisplayName { get; }

        public event EventHandler PlayLive;

        public MyLiveMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, message.Status, message.TransferId)
        {
            this.Description = TranslateHelper.Translate("ClickToLive");
            string content;
            if (LiveMessageParameter.TryParseContent(message.Content, out content))
            {
                // For example, "T1:Lobby" gives TerminalId "T1" and TerminalDisplayName "Lobby".
                // Both "T1" and "T1:a:b" keep only "T1" and leave the display name null.
                var arr = content.Split(':');
                if (arr.Length == 2)
                {
                    this.TerminalId = arr[0];
                    this.TerminalDisplayName = arr[1];
                }
                else
                {
                    this.TerminalId = arr[0]; 
                }
            }
        }

        protected override void OnTouch(object obj)
        {
            if (this.Status == MessageStatus.SendFail)
            {
                this.ResendMessage();
            }
            else
            {
                this.OnPlayLive();
            }
        }

        private void OnPlayLive()
        {
            IUIManager uiManager = AppManager.Instance.GetManager<IUIManager>();

            if (string.IsNullOrWhiteSpace(this.TerminalId))
            {
                uiManager.ShowHintMessage("LoadLiveFailed");
            }
            else
            {
                // Exceptions thrown synchronously by a PlayLive handler are logged and shown as
                // the same failure hint instead of escaping the touch handler.
                try
                {
                    this.PlayLive?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"My Live Message Play Exception: {ex}");
                    uiManager.ShowHintMessage("LoadLiveFailed");
                }
            }
        }

        protected override IMessageContentParameter GetMessageParameter(string messageId, string chatTableId)
        {
            // A null display name becomes empty here, so "T1" is resent as "T1:", which parses
            // back to TerminalId "T1" and an empty display name.
            var content = $"{this.TerminalId}:{this.TerminalDisplayName}";
            return new LiveMessageParameter(messageId, chatTableId, content);
        }
    }
}
