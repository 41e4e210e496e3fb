/*
 * Shows a hint message, looked up by the key MaxPickedImagesLimit, through the application's UI
 * manager.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class GalleryCenter
    {
        public static void ShowMaxPickedImagesLimitMessage()
        {
            AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("MaxPickedImagesLimit");
        }
    }
}
