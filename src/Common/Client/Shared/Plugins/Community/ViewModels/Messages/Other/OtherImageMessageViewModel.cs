/*
 * Shows another user's image message. The content yields a preview token and a full-image token.
 * The preview file is read on a thread-pool task so the constructor returns at once, and its bytes
 * raise PropertyChanged when they arrive. The full image is built from its token only when a
 * listener to ImageTapped calls CreateFullImage.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// Another user's image message. The preview is fetched in the background; the full image
    /// when it is first shown.
    /// </summary>
    internal class OtherImageMessageViewModel : UserMessageBaseViewModel, IImageMessageViewModel
    {
        private readonly string _imageToken;
        private byte[] _previewImage;

        public event EventHandler ImageTapped;

        public byte[] PreviewImage
        {
            get { return _previewImage; }
            // Raises PropertyChanged on every set, from the background task's thread.
            private set
            {
                _previewImage = value;
                OnPropertyChanged();
            }
        }

        public OtherImageMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
            string previewImageToken;
            // When the content does not parse, no load starts and PreviewImage stays null.
            if (ImageMessageParameter.TryParseContent(message.Content, out previewImageToken, out _imageToken))
            {
                Task.Run(() =>
                {
                    try
                    {
                        // ChatFileHelper turns the token into a file path. Any failure, whether in
                        // that step or in reading the file, is logged and leaves the preview null.
                        PreviewImage = File.ReadAllBytes(ChatFileHelper.GetFilePath(previewImageToken));
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"Load preview image {previewImageToken} failed: {e}");
                    }
                });
            }
        }

        public IFullImageViewModel CreateFullImage()
        {
            return new OtherFullImageViewModel(_imageToken);
        }

        protected override void OnTouch(object obj)
        {
            ImageTapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
