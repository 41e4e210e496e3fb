using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 下载中的文件信息封装类
    /// </summary>
    public class DownloadStorageFileInfo : LocalDbModelBase
    {
        /// <summary>
        /// 远程服务器文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 本地存储路径
        /// </summary>
        public string CacheFilePath { get; set; }

        /// <summary>
        /// 文件指针偏移量
        /// </summary>
        public int FilePosition { get; set; }

        /// <summary>
        /// 当前文件大小
        /// </summary>
        public int FileSize { get; set; }

        /// <summary>
        /// 文件TOKEN
        /// </summary>
        public string FileToken { get; set; }

        /// <summary>
        /// Each new instance gets a freshly generated Id, so the parameterless constructor used by
        /// the database never leaves Id empty.
        /// </summary>
        public DownloadStorageFileInfo()
        {
           Id=IdHelper.Generate<string>();
        }
    }
}
