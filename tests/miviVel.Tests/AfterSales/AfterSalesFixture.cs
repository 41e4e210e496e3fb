using System;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using miviVel.Tests.Managers;

namespace miviVel.Tests.AfterSales
{
    /// <summary>
    /// The program started on the stand-in, with the after-sales account logged in once for the
    /// test class and its data loaded as the main page loads it.
    /// </summary>
    public class AfterSalesFixture : ManagersFixture, IDisposable
    {
        public AfterSalesFixture()
        {
            // No one is there to answer the platform's alerts: the hints are only logged.
            AppManager.Instance.GetManager<IUIManager>().RegisterHintMessageIndicatorCreator(() => null);
            AppManager.Instance.GetManager<ILoginManager>().AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, true, false);
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataAfterShowMainPage();
        }

        public new void Dispose()
        {
            AppManager.Instance.GetManager<ILoginManager>().LogOffAsync(false, false, false).Wait();
            base.Dispose();
        }
    }
}
