/*
 * Shows a translated alert on the UI thread through the platform manager's dispatcher. Nothing is
 * shown if there is no platform manager or no dispatcher.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using miviVel.Mac.Helpers;

namespace miviVel.Mac.Utilities
{
    public class HintMessageIndicator: IHintMessageIndicator
    {
        public void Show(string message)
        {
            AppManager.Instance.GetManager<IPlatformManager>()?.MainDispatcher?.Invoke(() =>
              {
                  MacHelper.AlertWithTranslate(message);
              });
        }
    }
}
