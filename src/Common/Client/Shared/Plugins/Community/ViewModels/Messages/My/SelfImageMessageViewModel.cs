/*
 * Shows an image kept on this device by resolving the two relative paths in the message content
 * against the account folder. The preview bytes are read synchronously, once, in the constructor,
 * and only if the file exists; the full-size path is kept for CreateFullImage. A touch only raises
 * ImageTapped, leaving it to the listener to call CreateFullImage.
 */
using System;
using System.IO;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// An image of this account kept only locally, its files under the account folder.
    /// </summary>
    internal class SelfImageMessageViewModel : UserMessageBaseViewModel, IImageMessageViewModel
    {
        private readonly string _absoluteImagePath;

        public byte[] PreviewImage { get; }

        public event EventHandler ImageTapped;

        public SelfImageMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, TranslateHelper.Translate("Myself"), UserAvatarHelper.GetMyAvatar())
        {
            string relativeImagePath, relativePreviewImagePath;
            // If the content does not parse, both paths stay unset: PreviewImage stays null and
            // CreateFullImage receives a null path.
            if (ImageMessageParameter.TryParseSendContent(message.Content, out relativeImagePath, out relativePreviewImagePath))
            {
                var accountFolder = AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder;
                // Path.Combine joins a relative path such as "img/a.jpg" onto the account folder;
                // a rooted second argument would replace the folder instead.
                _absoluteImagePath = Path.Combine(accountFolder, relativeImagePath);
                var absolutePreviewImagePath = Path.Combine(accountFolder, relativePreviewImagePath);
                // A missing preview file leaves PreviewImage null rather than throwing.
                if (File.Exists(absolutePreviewImagePath))
                {
                    PreviewImage = File.ReadAllBytes(absolutePreviewImagePath);
                }
            }
        }

        public IFullImageViewModel CreateFullImage()
        {
            return new MyFullImageViewModel(_absoluteImagePath);
        }

        protected override void OnTouch(object obj)
        {
            ImageTapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
