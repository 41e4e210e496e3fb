using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// Where the downloaded files of exam data lie: under the account's ExamRecords folder, a
    /// folder per exam record and in it one per exam data.
    /// </summary>
    internal static class ExamRecordStorage
    {
        public static string GetDownloadExamDataFilesStorgeFolder(string examRecordId, string examDataId)
        {
            var accountIdFolder = AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder;
            var folder = Path.Combine(accountIdFolder, "ExamRecords", examRecordId, "ExamDatas", examDataId);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
