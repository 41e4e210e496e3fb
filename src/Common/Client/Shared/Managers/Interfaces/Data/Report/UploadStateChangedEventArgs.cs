/*
 * Event arguments for a change in an upload's state, built from an UploadInfo.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    public class UploadStateChangedEventArgs : EventArgs
    {
        public UploadStateChangedEventArgs(UploadInfo uploadInfo)
        {
        }
    }
}
