/*
 * Checks that the fixture's AppManager initialization recorded no errors and that each listed
 * manager interface resolves to an instance implementing it. GetManager is generic, so the test
 * closes it over each type by reflection and invokes it on the singleton, letting one loop cover
 * the whole list.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Xunit;

namespace miviVel.Tests.Managers
{
    [Collection("AppManager")]
    public class AppManagerTests : IClassFixture<ManagersFixture>
    {
        private readonly ManagersFixture _fixture;

        public AppManagerTests(ManagersFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void InitializeRegistersEveryManagerWithoutError()
        {
            // InitializeErrors is gathered by the fixture; an empty list means no manager failed
            // while registering.
            Assert.Empty(_fixture.InitializeErrors);
            var getManager = typeof(AppManager).GetMethod(nameof(AppManager.GetManager));
            foreach (var type in new[]
            {
                typeof(IPlatformManager), typeof(ILocalDataManager), typeof(ISystemManager), typeof(IUIManager),
                typeof(IvCloudClientManager), typeof(ILoginManager), typeof(IAccountManager), typeof(IRegisterAccountManager),
                typeof(IMessageManager), typeof(IGroupManager), typeof(IContactsManager), typeof(ILiveTalkingManager),
                typeof(ILiveUSManager), typeof(IScreenStatusManager), typeof(ICarotidMeasureManager), typeof(ICarotidManager),
                typeof(IExamRecordManager), typeof(IExamDataManager), typeof(IDisplayChannelManager), typeof(ILocalExamImageManager),
                typeof(IReportTemplateManager), typeof(INewReportManager), typeof(IShareManager), typeof(IDiagnosisTermManager),
                typeof(ITrainingManager), typeof(IWorkOrderManager), typeof(IDrawManager), typeof(ITerminalGuideManager),
                typeof(IPatchManager), typeof(IRemoteManagementManager), typeof(ITeachingManager)
            })
            {
                // Invoked with no arguments on the singleton; a null result or an instance of
                // another type fails IsAssignableFrom.
                Assert.IsAssignableFrom(type, getManager.MakeGenericMethod(type).Invoke(AppManager.Instance, null));
            }
        }
    }
}
