/*
 * Produces a QR code for the given text as a 300 by 300 image from the platform's QR creator. It
 * then copies the image stream into an array sized to its length.
 */
using ZXing.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class QrCodeGenerator
    {
        public static byte[] GenerateImage(string content)
        {
            Stream qrImage = AppManager.Instance.GetManager<IPlatformManager>().QrCodeImageCreator.CreateImage(300, 300, content);
            byte[] buffer = new byte[qrImage.Length];
            qrImage.Read(buffer, 0, (int)qrImage.Length);
            return buffer;
        }
    }
}
