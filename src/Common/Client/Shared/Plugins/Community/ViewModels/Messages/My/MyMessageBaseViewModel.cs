/*
 * Shared base for messages sent by the current user, shown with the translated "Myself" name and
 * the account's own avatar. It tracks a send status that drives the status icon, and it matches
 * send results from the message manager by transfer id. Derived types supply the content to send
 * through GetMessageParameter, which ResendMessage uses to send again under a new transfer id. The
 * constructor subscribes to the manager's MessageSended event and DoDispose removes that handler,
 * so an instance keeps receiving send results until it is disposed.
 */
using System;
using Alsaren.IUS.Common.Client.Managers;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    internal abstract class MyMessageBaseViewModel : UserMessageBaseViewModel,
        IMyMessageViewModel
    {
        public byte[] SendStatusImage { get; private set; }


        protected TransferId TransferId { get; set; }
        private readonly string _tableId;
        private readonly string _messageId;
        private readonly IMessageManager _messageManager;
        private readonly IUIManager _uiManager;
        protected readonly IPlatformManager PlatformManager;

        private MessageStatus _status;
        /// <summary>
        /// Setting a different value refreshes SendStatusImage; assigning the current value does
        /// nothing.
        /// </summary>
        protected MessageStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnStatusChanged();
                }
            }
        }

        protected MyMessageBaseViewModel(string tableId, string messageId,
            DateTime time, string userId, MessageStatus status, string transferId)
            : base(tableId, messageId, time, userId, TranslateHelper.Translate("Myself"), UserAvatarHelper.GetMyAvatar())
        {
            // A null or empty transfer id leaves TransferId null.
            if (!string.IsNullOrEmpty(transferId))
            {
                TransferId = new TransferId(transferId);
            }

            this.Status = status;
            // Called explicitly because the setter skips OnStatusChanged when the status equals
            // the field's default value, which would leave SendStatusImage unset.
            this.OnStatusChanged();
            this._tableId = tableId;
            this._messageId = messageId;
            this._messageManager = AppManager.Instance.GetManager<IMessageManager>();
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();
            this.PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            this._messageManager.MessageSended += OnMessageSended;
        }

        private void OnMessageSended(object sender, MessageData e)
        {
            // Results for other messages are ignored; only an event whose TransferId equals this
            // message's current one updates its status.
            if (e.TransferId == this.TransferId)
            {
                this.Status = e.Status;
                if (this.Status == MessageStatus.ChatTableNotExisting)
                {
                    // The hint goes through MainDispatcher so it is shown on the main thread.
                    this.PlatformManager.MainDispatcher.Invoke(() =>
                       this._uiManager.ShowHintMessage("ChatTableNotExisting"));
                }

                if (this.Status == MessageStatus.NoPermissionSpeaking)
                {
                    this.PlatformManager.MainDispatcher.Invoke(() =>
                        this._uiManager.ShowHintMessage("HasBeenNoSpeaking"));
                }
            }
        }

        protected override void OnTouch(object obj)
        {
            if (this.Status == MessageStatus.SendFail || this.Status == MessageStatus.NoPermissionSpeaking)
            {
                this.ResendMessage();
            }
        }

        protected void ResendMessage()
        {
            // Status becomes Sending before the send so the icon updates at once. Storing the
            // returned TransferId lets later MessageSended events for the resend match this
            // message.
            this.Status = MessageStatus.Sending;
            this.TransferId = this._messageManager.SendMessage(this.GetMessageParameter(this._messageId, this._tableId));
        }

        private void OnStatusChanged()
        {
            // Statuses without a case, such as ChatTableNotExisting, get an empty byte array.
            // NoPermissionSpeaking shares the SendFail icon.
            var imageBytes = new byte[0];
            switch (this.Status)
            {
                case MessageStatus.Sending:
                    imageBytes = LoadImageHelper.LoadImageBytes("Sending", true);
                    break;
                case MessageStatus.SendSuccess:
                    imageBytes = LoadImageHelper.LoadImageBytes("SendSuccess", true);
                    break;
                case MessageStatus.NoPermissionSpeaking:
                case MessageStatus.SendFail:
                    imageBytes = LoadImageHelper.LoadImageBytes("SendFail", true);
                    break;
            }

            this.SendStatusImage = imageBytes;
            this.OnPropertyChanged(() => this.SendStatusImage);
        }
        protected abstract IMessageContentParameter GetMessageParameter(string messageId, string chatTableId);

        protected override void DoDispose()
        {
            this._messageManager.MessageSended -= OnMessageSended;
        }
    }
}
