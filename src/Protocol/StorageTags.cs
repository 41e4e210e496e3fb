/*
 * Holds the storage-service message tags as static properties, each pairing a StorageTagId with
 * the TransferType its value is encoded as. InitializeTags builds every tag once and then sets the
 * _initialized flag, so later calls return early and the same instances stay in place. Until that
 * call runs, every property here is null, so it must come before any code that reads these tags.
 * Tags named as requests, results or successes use Dictionary, while the others use scalar types
 * such as String, Integer or Binary, or List for collections.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 与Storage服务相关的消息标签值。
    /// </summary>
    internal class StorageTags
    {
        #region Fields
        /// <summary>
        /// Set to true at the end of InitializeTags; while it is false, each property still holds
        /// null.
        /// </summary>
        private static bool _initialized = false;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Private setters mean only InitializeTags assigns these; other code can read them but not
        /// replace them.
        /// </summary>
        public static MessageTag FileToken { get; private set; }
        public static MessageTag FileData { get; private set; }
        public static MessageTag StoreFile { get; private set; }
        public static MessageTag StoreFileSuccess { get; private set; }
        public static MessageTag GetFile { get; private set; }
        public static MessageTag GetFileSuccess { get; private set; }
        public static MessageTag FileTokens { get; private set; }
        public static MessageTag FileType { get; private set; }
        public static MessageTag Index { get; private set; }
        public static MessageTag Count { get; private set; }
        public static MessageTag GetFiles { get; private set; }
        public static MessageTag GetFilesSuccess { get; private set; }
        public static MessageTag FileDatas { get; private set; }
        public static MessageTag UploadStoreFileResult { get; private set; }
        public static MessageTag UploadStoreFileRequest { get; private set; }
        #endregion Properties

        /// <summary>
        /// 初始化类内的所有静态变量
        /// </summary>
        internal static void InitializeTags()
        {
            // Makes the method idempotent: a second call leaves the existing tag objects
            // untouched, so references read earlier stay equal to the properties.
            if (!_initialized)
            {
                FileToken = new StorageTag(StorageTagId.FileToken, TransferType.String);
                // FileData is the one Binary tag in this class, while FileDatas below is created
                // as a List.
                FileData = new StorageTag(StorageTagId.FileData, TransferType.Binary);
                StoreFile = new StorageTag(StorageTagId.StoreFile, TransferType.Dictionary);
                StoreFileSuccess = new StorageTag(StorageTagId.StoreFileSuccess, TransferType.Dictionary);
                GetFile = new StorageTag(StorageTagId.GetFile, TransferType.Dictionary);
                GetFileSuccess = new StorageTag(StorageTagId.GetFileSuccess, TransferType.Dictionary);
                FileTokens = new StorageTag(StorageTagId.FileTokens, TransferType.List);
                FileType = new StorageTag(StorageTagId.FileType, TransferType.Integer);
                Index = new StorageTag(StorageTagId.Index, TransferType.Integer);
                Count = new StorageTag(StorageTagId.Count, TransferType.Integer);
                GetFiles = new StorageTag(StorageTagId.GetFiles, TransferType.Dictionary);
                GetFilesSuccess = new StorageTag(StorageTagId.GetFilesSuccess, TransferType.Dictionary);
                FileDatas = new StorageTag(StorageTagId.FileDatas, TransferType.List);
                // These assignments target the properties declared after this method; they are
                // filled in the same pass as the ones above.
                FileSize = new StorageTag(StorageTagId.FileSize, TransferType.Integer);
                FilePosition = new StorageTag(StorageTagId.FilePosition, TransferType.Integer);
                CacheFileName = new StorageTag(StorageTagId.CacheFileName, TransferType.String);
                UploadStoreFileRequest = new StorageTag(StorageTagId.UploadStoreFileRequest,TransferType.Dictionary);
                UploadStoreFileResult = new StorageTag(StorageTagId.UploadStoreFileResult, TransferType.Dictionary);
                AccountId = new StorageTag(StorageTagId.AccountId, TransferType.String);
                UploadStorageFileInfoMessage = new StorageTag(StorageTagId.UploadStorageFileInfoMessage,TransferType.Dictionary);
                FileMd5 = new StorageTag(StorageTagId.FileMd5,TransferType.String);
                Id = new StorageTag(StorageTagId.Id,TransferType.String);
                
                DownloadStorageFileRequest = new StorageTag(
                    StorageTagId.DownloadStorageFileRequest,
                    TransferType.Dictionary );
                DownloadStorageFileResult = new StorageTag(
                    StorageTagId.DownloadStorageFileResult,
                    TransferType.Dictionary );

                // Set only after all assignments finish, so an exception partway through leaves
                // the flag false and a later call rebuilds every tag.
                _initialized = true;
            }
        }

        /// <summary>
        /// Declared below InitializeTags but filled by it like the properties above, and likewise
        /// null before that call.
        /// </summary>
        public static MessageTag FileSize { get; private set; }
        public static MessageTag FilePosition { get; private set; }
        public static MessageTag CacheFileName { get; private set; }
        public static MessageTag Id { get; private set; }
        public static MessageTag FileMd5 { get; private set; }
        public static MessageTag UploadStorageFileInfoMessage { get; private set; }
        public static MessageTag AccountId { get; private set; }
        public static MessageTag DownloadStorageFileRequest { get; private set; }
        public static MessageTag DownloadStorageFileResult { get; private set; }
    }


}
