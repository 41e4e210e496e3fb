/*
 * Event arguments reporting a version check: its status, whether it was a manual check, and the
 * found package, which is null unless supplied.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class NewVersionFoundEventArgs : EventArgs
    {
        public PackageInfo PackageInfo { get; }

        public VersionCheckStatus VersionCheckStatus { get; }

        public bool IsManualCheck { get; }

        public NewVersionFoundEventArgs(bool isManualCheck, VersionCheckStatus versionCheckStatus, PackageInfo packageInfo = null)
        {
            IsManualCheck = isManualCheck;
            VersionCheckStatus = versionCheckStatus;
            PackageInfo = packageInfo;
        }
    }
}
