using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    public class UploadStateChangedEventArgs : EventArgs
    {
        public UploadInfo UploadInfo { get; }

        public UploadStateChangedEventArgs(UploadInfo uploadInfo)
        {
            UploadInfo = uploadInfo;
        }
    }
}
