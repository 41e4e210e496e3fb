using System;
using System.IO;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Storage;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities
{
    /// <summary>
    /// The files of received chat messages: fetched once from the chat storage server into the
    /// download cache, and audio played through the platform's player.
    /// </summary>
    internal static class ChatFileHelper
    {
        public static string GetFilePath(string fileToken)
        {
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var folder = Path.Combine(platformManager.DownloadFileCacheFolder, "Chat");
            var filePath = Path.Combine(folder, string.Join("_", fileToken.Split(Path.GetInvalidFileNameChars())));
            if (!File.Exists(filePath))
            {
                Directory.CreateDirectory(folder);
                var leaf = AppManager.Instance.GetManager<IvCloudClientManager>().Leaf;
                var downloadPath = filePath + ".download";
                StorageHelper.GetFile(new TcpCreator(StorageUrlHelper.GetChatStorageServerUrl(leaf)), fileToken, downloadPath);
                File.Move(downloadPath, filePath, true);
            }
            return filePath;
        }

        /// <summary>
        /// With waitForEnd the call returns when the audio has ended and a failure throws;
        /// otherwise it plays in the background and a failure is logged.
        /// </summary>
        public static void PlayAudio(string audioToken, bool waitForEnd)
        {
            Action play = () => AppManager.Instance.GetManager<IPlatformManager>().AudioPlayer.Play(GetFilePath(audioToken));
            if (waitForEnd)
            {
                play();
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    play();
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Play audio {audioToken} failed: {e}");
                }
            });
        }
    }
}
