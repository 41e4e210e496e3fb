/*
 * Modal preview shown before images are sent to a chat. The constructor keeps the file paths and
 * the target chat id, and reads the bytes only when there is exactly one file to preview. The Send
 * command closes the page and then sends each file as a separate image message, in order.
 */
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    class SendImagePreviewPageViewModel : ModalPageViewModel, ISendImagePreviewPageViewModel
    {
        #region Fields

        private readonly string _chatTableId;

        #endregion


        public SendImagePreviewPageViewModel(string[] files, string chatTableId)
        {
            Files = files;
            _chatTableId = chatTableId;
            SendCommand = new ButtonCommand(OnExecuteSendAction, "Send");
            // For one file, the bytes are read synchronously here and any read error escapes the
            // constructor. For several files, ImageBytes stays null.
            SingleImage = files.Length == 1;
            if (SingleImage)
            {
                ImageBytes = File.ReadAllBytes(files[0]);
            }
        }


        #region Properties
        public byte[] ImageBytes { get; }

        public IEnumerable<string> Files { get; }

        public bool SingleImage { get; }

        public ButtonCommand SendCommand { get; }

        #endregion

        #region Event Beheaviour

        private void OnExecuteSendAction(object o)
        {
            // The page is closed before sending, so the per-file sends run after the preview is
            // gone.
            CloseCommand.Execute(null);

            foreach (var file in Files)
            {
                SendMessageHelper.SendImageMessage(_chatTableId, file);
            }
        }

        #endregion
    }
}
