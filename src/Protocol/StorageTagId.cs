namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Storage tag ids run from 230001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum StorageTagId
    {
        FileToken = 230001,
        FileData = 230002,
        StoreFile = 230003,
        StoreFileSuccess = 230004,
        GetFile = 230005,
        GetFileSuccess = 230006,
        FileTokens = 230007,
        FileType = 230008,
        Index = 230009,
        Count = 230010,
        GetFiles = 230011,
        GetFilesSuccess = 230012,
        FileDatas = 230013,
        FileSize = 230014,
        FilePosition = 230015,
        CacheFileName = 230016,
        UploadStoreFileRequest = 230017,
        UploadStoreFileResult = 230018,
        AccountId = 230019,
        UploadStorageFileInfoMessage = 230020,
        FileMd5 = 230021,
        Id = 230022,
        DownloadStorageFileRequest = 230023,
        DownloadStorageFileResult = 230024
    }
}
