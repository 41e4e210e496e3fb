/*
 * View model for an image message sent by the current user. The constructor parses the stored
 * content into a relative image path and a preview file name, resolves both under the account
 * folder, and loads the preview bytes eagerly. The absolute image path feeds the full-image view,
 * and both path pairs are handed back when the base class resends the message.
 */
using System;
using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    internal class MyImageMessageViewModel : MyMessageBaseViewModel,
        IImageMessageViewModel
    {
        public byte[] PreviewImage { get; }
        private readonly string _relativePreviewImpagePath;
        private readonly string _absolutePreviewImpagePath;
        private readonly string _relativeImagePath;
        private readonly string _absoluteImagePath;

        public event EventHandler ImageTapped;

        public MyImageMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, message.Status, message.TransferId)
        {
            string relativeImagePath, relativePreviewImageFilename;
            // If parsing fails, every path stays null, so PreviewImage is null and CreateFullImage
            // passes a null path.
            if (ImageMessageParameter.TryParseSendContent(message.Content, out relativeImagePath,
                out relativePreviewImageFilename))
            {
                this._relativeImagePath = relativeImagePath;
                this._relativePreviewImpagePath = relativePreviewImageFilename;
                this._absolutePreviewImpagePath = Path.Combine(this.PlatformManager.AccountIdFolder,
                    this._relativePreviewImpagePath);
                this._absoluteImagePath = Path.Combine(this.PlatformManager.AccountIdFolder, this._relativeImagePath);

                // A missing preview file leaves PreviewImage null rather than throwing.
                if (File.Exists(this._absolutePreviewImpagePath))
                {
                    this.PreviewImage = File.ReadAllBytes(this._absolutePreviewImpagePath);
                }
            }
        }

        public IFullImageViewModel CreateFullImage()
        {
            return new MyFullImageViewModel(this._absoluteImagePath);
        }

        protected override void OnTouch(object obj)
        {
            // Only SendFail triggers a resend here. This override does not call the base handler,
            // so any other status, including NoPermissionSpeaking, raises ImageTapped.
            if (this.Status == MessageStatus.SendFail)
            {
                this.ResendMessage();
                return;
            }

            this.ImageTapped?.Invoke(this, EventArgs.Empty);
        }

        protected override IMessageContentParameter GetMessageParameter(string messageId, string chatTableId)
        {
            // Both the relative and the absolute form of each path are passed, preview first and
            // then the image.
            return new ImageMessageParameter(messageId, chatTableId,
                this._relativePreviewImpagePath, this._relativeImagePath, this._absolutePreviewImpagePath,
                this._absoluteImagePath);
        }
    }
}
