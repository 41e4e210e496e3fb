/*
 * Copies a chosen picture into the account folder under a newly generated message id. It writes a
 * compressed preview next to the copy, then passes both the relative and absolute paths of both
 * files to the message manager as one image message. Any exception from building paths, copying,
 * compressing or sending is caught and logged. The caller gets no error, and the steps already
 * done stay on disk.
 */
using System;
using System.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// Sends a picture to a chat: the picture and a small preview of it are kept under the account
    /// folder, then sent as an image message.
    /// </summary>
    public static class SendMessageHelper
    {
        private const string ChatImageFolder = "ChatImages";

        public static void SendImageMessage(string tableId, string imagePath)
        {
            try
            {
                var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
                var messageId = IdHelper.Generate<string>();
                // The copy keeps the source file's extension: source "a.png" with id X gives
                // ChatImages/X.png under the account folder.
                var relativeImagePath = Path.Combine(ChatImageFolder, messageId + Path.GetExtension(imagePath));
                // The preview name always ends in "_preview.jpg", whatever type the source is.
                var relativePreviewImagePath = Path.Combine(ChatImageFolder, messageId + "_preview.jpg");
                var absoluteImagePath = Path.Combine(platformManager.AccountIdFolder, relativeImagePath);
                var absolutePreviewImagePath = Path.Combine(platformManager.AccountIdFolder, relativePreviewImagePath);
                // The folder must exist before the copy and the write below. CreateDirectory does
                // nothing if it is already there.
                Directory.CreateDirectory(Path.GetDirectoryName(absoluteImagePath));
                // Overwrite is on, so an existing file with the same name is replaced rather than
                // failing.
                File.Copy(imagePath, absoluteImagePath, true);
                File.WriteAllBytes(absolutePreviewImagePath, platformManager.ImageHelper.CompressImage(imagePath, 60, 200, 200));
                // Relative paths go with absolute ones, so the message carries both forms for each
                // file.
                AppManager.Instance.GetManager<IMessageManager>().SendMessage(new ImageMessageParameter(messageId, tableId,
                    relativePreviewImagePath, relativeImagePath, absolutePreviewImagePath, absoluteImagePath));
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Send image {imagePath} failed: {e}");
            }
        }
    }
}
