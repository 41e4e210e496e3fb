/*
 * Holds the current screen orientation, which starts as Portrait, and reports every change request
 * to listeners.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS
{
    using System;
    using Alsaren.IUS.Common.Client;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

    public class ScreenStatusManager : ClientManager, IScreenStatusManager
    {
        public event EventHandler<ScreenStatus> ScreenStatusChanged;

        public ScreenStatus CurrentScreenStatus { get; private set; }

        public ScreenStatusManager()
        {
            this.CurrentScreenStatus = ScreenStatus.Portrait;
        }

        public void ChangeScreenStatus(ScreenStatus screenStatus)
        {
            this.CurrentScreenStatus = screenStatus;
            // The event fires even when the status is unchanged, and its sender is null rather
            // than this manager.
            this.ScreenStatusChanged?.Invoke(null, screenStatus);
        }
    }
}
