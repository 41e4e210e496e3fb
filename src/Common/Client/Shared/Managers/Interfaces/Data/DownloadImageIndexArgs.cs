/*
 * Event arguments carrying the index of a downloaded image.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class DownloadImageIndexArgs : EventArgs
    {
        public int Index { get; }

        public DownloadImageIndexArgs(int index)
        {
            Index = index;
        }
    }
}
