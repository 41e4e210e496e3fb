/*
 * Extends the training fixture for the teaching tests. It writes one three-frame VID file and
 * stores its bytes on the test storage server under two keys. It also makes every message box
 * answer Ok, so confirmations go ahead without a user.
 */
using System.IO;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Common.Vid2.Visuals;
using miviVel.Tests.Training;

namespace miviVel.Tests.Teaching
{
    /// <summary>
    /// As TrainingFixture, with the storage server holding the students' terminal images (VID files
    /// of three frames) and every message box answered Ok.
    /// </summary>
    public class TeachingFixture : TrainingFixture
    {
        public TeachingFixture()
        {
            var vid = WriteVid(3);
            Server.Files.Put("vid01", vid);
            Server.Files.Put("vid02", vid);
            AppManager.Instance.GetManager<IUIManager>().RegisterMessageBoxCreator((title, message, buttons, owner, negativeText, positiveText) => new OkMessageBox());
        }

        /// <summary>
        /// Writes the VID to RootFolder with one probe and one 640 x 480 image per frame, each
        /// carrying a 2D visual. The bytes are read back only after the using block has disposed
        /// the image data.
        /// </summary>
        private byte[] WriteVid(int frameCount)
        {
            var path = Path.Combine(RootFolder, "image.vid");
            using (var imageData = new AlsarenImageData(path, OperationMode.Create))
            {
                imageData.AddProbe(new AlsarenProbe("L10", (AlsarenProbeType)3, new AlsarenApplication("id", "originalId", "Carotid", "Vascular", false), 25));
                for (var index = 0; index < frameCount; index++)
                {
                    // The third byte is the frame index, so each frame's data differs.
                    var image = new AlsarenImage(index, 640, 480, new byte[] { 0xFF, 0xD8, (byte)index, 0xFF, 0xD9 });
                    image.Visuals.Add(new Alsaren2DVisual());
                    imageData.AddImage(image);
                }
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// Returns Ok without showing any window.
        /// </summary>
        private class OkMessageBox : IMessageBox
        {
            public MessageBoxResult ShowDialog()
            {
                return MessageBoxResult.Ok;
            }
        }
    }
}
