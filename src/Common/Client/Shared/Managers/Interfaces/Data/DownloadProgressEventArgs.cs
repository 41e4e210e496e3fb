/*
 * Event arguments carrying a download progress value as a double.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public double Progress { get; }

        public DownloadProgressEventArgs(double progress)
        {
            Progress = progress;
        }
    }
}
