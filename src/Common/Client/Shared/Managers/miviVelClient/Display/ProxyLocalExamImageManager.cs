/*
 * Bridges the display plugin's exam image store to the app's ILocalExamImageManager, copying each
 * plugin image's bytes, exam record id and id into a LocalExamImage before storing it.
 */
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data;
using DisplayPlugin.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class ProxyLocalExamImageManager : IDisplayPluginLocalExamImageManager
    {
        private readonly ILocalExamImageManager _localExamImageManager;

        public ProxyLocalExamImageManager()
        {
            // Resolved once at construction, so the manager must already be registered with
            // AppManager when this proxy is created.
            _localExamImageManager = AppManager.Instance.GetManager<ILocalExamImageManager>();
        }

        public void Store(IDisplayPluginExamImage displayPluginExamImage)
        {
            var localExamImage = new LocalExamImage(displayPluginExamImage.ImageBytes, displayPluginExamImage.ExamRecordId, displayPluginExamImage.Id);
            _localExamImageManager.Store(localExamImage);
        }
    }
}
