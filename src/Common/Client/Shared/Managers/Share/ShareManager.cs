/*
 * Fetches share details for an exam record by passing the request straight to the Share service of
 * the miviVel client manager.
 */
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Share
{
    /// <summary>
    /// Fetches share details for exam records through the miviVel client manager resolved at
    /// construction.
    /// </summary>
    public class ShareManager : ClientManager, IShareManager
    {

        private readonly IvCloudClientManager _miviVelClientManager;
        public ShareManager()
        {
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
        }

        
        public ShareInfo GetShareInfo(ShareType shareType, string primaryKey, string language)
        {
            // The language sent is TranslateHelper.CurrentLanguage, the application's current UI
            // language.
            return _miviVelClientManager.Share.GetShareInfo(shareType, primaryKey,Alsaren.IUS.Common.Utilities.TranslateHelper.CurrentLanguage);
        }
    }
}
