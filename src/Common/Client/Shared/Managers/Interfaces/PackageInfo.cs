/*
 * Describes an update package. The version, download URL and expected MD5 bytes are fixed at
 * construction, and the description can be set later.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class PackageInfo
    {
        public Version Version { get; }

        public string Url { get; }

        public byte[] FileMD5 { get; }

        public string Description { get; set; }

        public PackageInfo(Version version, string url, byte[] fileMd5)
        {
            Version = version;
            Url = url;
            FileMD5 = fileMd5;
        }
    }
}
