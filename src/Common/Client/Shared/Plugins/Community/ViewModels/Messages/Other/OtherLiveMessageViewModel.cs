/*
 * Shows another user's invitation to a terminal's live video. The parsed content is split at
 * colons into the terminal id and, only when there are exactly two parts, a display name. A touch
 * with no terminal id shows a failure hint. Otherwise the touch raises PlayLive, and any exception
 * from its handlers is logged and shown as the same hint.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// Another user's invitation to watch a terminal's live video ("terminalId:displayName");
    /// touching it plays the live video.
    /// </summary>
    internal class OtherLiveMessageViewModel : UserMessageBaseViewModel, ILiveMessageViewModel
    {
        public string TerminalId { get; }

        public string TerminalDisplayName { get; }

        public event EventHandler PlayLive;

        public OtherLiveMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
            Description = TranslateHelper.Translate("ClickToLive");
            string content;
            if (LiveMessageParameter.TryParseContent(message.Content, out content))
            {
                // For example, "T1:Room" gives the id "T1" and the name "Room"; "T1" gives the id
                // only; "T1:A:B" gives the id "T1" and no name.
                var parts = content.Split(':');
                TerminalId = parts[0];
                if (parts.Length == 2)
                {
                    TerminalDisplayName = parts[1];
                }
            }
        }

        protected override void OnTouch(object obj)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            // An id that is null, empty or whitespace, as after a failed parse, never raises
            // PlayLive.
            if (string.IsNullOrWhiteSpace(TerminalId))
            {
                uiManager.ShowHintMessage("LoadLiveFailed");
                return;
            }
            try
            {
                // The handlers run synchronously here, so their exceptions reach this catch.
                PlayLive?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Other Live Message Play Exception: {ex}");
                uiManager.ShowHintMessage("LoadLiveFailed");
            }
        }
    }
}
