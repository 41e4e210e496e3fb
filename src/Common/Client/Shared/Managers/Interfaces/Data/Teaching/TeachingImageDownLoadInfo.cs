using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// A queued download of a teaching image ("host/token"); setting DownloadAddress reports the
    /// local file path, empty when the download failed.
    /// </summary>
    public class TeachingImageDownLoadInfo
    {
        private string _downloadAddress;

        public event EventHandler<string> DownloadSuccessful;

        public string ImageTokenString { get; }

        public string DownloadAddress
        {
            get
            {
                return _downloadAddress;
            }
            set
            {
                _downloadAddress = value;
                DownloadSuccessful?.Invoke(this, value);
            }
        }

        public TeachingImageDownLoadInfo(string imageTokenString)
        {
            ImageTokenString = imageTokenString;
        }
    }
}
