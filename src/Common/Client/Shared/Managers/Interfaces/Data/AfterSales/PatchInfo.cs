using System;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// A patch that can be pushed to terminals. MaxVersion lists the terminal OS versions it
    /// applies to and MinVersion the application versions, each "; "-separated.
    /// </summary>
    public class PatchInfo
    {
        public string Id { get; }

        public string PatchName { get; set; }

        public string MinVersion { get; set; }

        public string MaxVersion { get; set; }

        public string Description { get; set; }

        public DateTime CreateTime { get; }

        public int Size { get; }

        public string FileToken { get; }

        /// <summary>
        /// The first OS version the patch applies to.
        /// </summary>
        public string OsVersion => MaxVersion?.Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();

        public PatchInfo(string id, string patchName, string minVersion, string maxVersion, string description, DateTime createTime, int size, string fileToken)
        {
            Id = id;
            PatchName = patchName;
            MinVersion = minVersion;
            MaxVersion = maxVersion;
            Description = description;
            CreateTime = createTime;
            Size = size;
            FileToken = fileToken;
        }
    }
}
