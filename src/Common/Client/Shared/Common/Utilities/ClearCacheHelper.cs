/*
 * Clears several locally held caches one after another (report cache, local exam images, display
 * channel cache, downloaded exam data and cloud download files), fetching each manager from the
 * application manager.
 */
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    class ClearCacheHelper
    {
        public static void ClearCache()
        {
            // ClearRemedicalCache is async void, so ClearCache returns at the first await and
            // callers cannot wait for the clearing to finish or see whether it worked.
            ClearRemedicalCache();
        }

        private static async  void ClearRemedicalCache()
        {
            // All steps share one try block, so an exception from any step is logged and skips
            // every step after it.
            try
            {
                await AppManager.Instance.GetManager<INewReportManager>().CleanReportCacheAsync();
                await AppManager.Instance.GetManager<ILocalExamImageManager>().ClearAllAsync();
                await AppManager.Instance.GetManager<IDisplayChannelManager>().ClearDisplayCacheAsync();
                await AppManager.Instance.GetManager<IExamDataManager>().ClearDownLoadExamDatas();
                await AppManager.Instance.GetManager<IvCloudClientManager>().ClearDownloadFileCacheAsync();
            }
            catch (System.Exception e)
            {
                Logger.WriteLineError(string.Format("ClearRemedicalCache ex:{0}", e));
            }
        }
    }
}
