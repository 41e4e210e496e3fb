/*
 * Holds six settable properties behind IUploadStorageFileInfo with no logic of its own, so any
 * values, including null, pass through as given.
 */
using Newtonsoft.Json;

namespace Alsaren.miviVel.Common.Storage
{
    public class UploadStorageFileInfo : IUploadStorageFileInfo
    {
        public string MD5 { get; set; }
        public string Id { get; set; }
        public string CacheFileName { get; set; }
        public int FilePosition { get; set; }
        public int FileSize { get; set; }
        public string FileToken { get; set; }
    }
}
