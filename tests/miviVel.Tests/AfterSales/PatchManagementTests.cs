/*
 * Tests the after-sales patch list page against the class fixture's server. The constructor builds
 * a fresh page for every test and waits until it has loaded the fixture's two patches, so each
 * test starts from the full list. One test narrows the list by a keyword. The other opens the edit
 * page through the UI manager, commits a change, and checks both the row and the server's seeded
 * patch. WaitUntil comes from ServiceTerminalTests through the static using. The "AppManager"
 * collection keeps these tests from running in parallel with other tests that use the AppManager
 * singleton.
 */
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels;
using Xunit;
using static miviVel.Tests.AfterSales.ServiceTerminalTests;

namespace miviVel.Tests.AfterSales
{
    [Collection("AppManager")]
    public class PatchManagementTests : IClassFixture<AfterSalesFixture>
    {
        private readonly AfterSalesFixture _fixture;
        private readonly PatchManagementPageViewModel _page;

        public PatchManagementTests(AfterSalesFixture fixture)
        {
            _fixture = fixture;
            _page = new PatchManagementPageViewModel();
            // The fixture is shared by both tests and the edit test renames p002 to "Probe update
            // 2" on the server. The list still holds two patches, and the keyword still matches,
            // so the two tests pass in either order.
            Assert.True(WaitUntil(() => !_page.IsBusy && _page.PatchInfos.Count == 2));
        }

        [Fact]
        public void SearchListsThePatchesWithTheKeyword()
        {
            // The keyword is in capitals while the name is "Probe update", so the assertion below
            // also requires the search to ignore case.
            _page.PrimarySearchBar.SearchBarText = "PROBE";
            _page.PrimarySearchBar.SearchCommand.Execute(null);

            Assert.True(WaitUntil(() => !_page.IsBusy && _page.PatchInfos.Count == 1));
            Assert.Equal("p002", _page.PatchInfos[0].Patch.Id);
        }

        /// <summary>
        /// The edit page checks the OS versions the patch has; the checked ones are saved joined
        /// in the list's order, and the row shows what the server took.
        /// </summary>
        [Fact]
        public void EditPatchSavesItOnTheServerAndInTheRow()
        {
            var row = _page.PatchInfos.Single(p => p.Name == "Probe update");
            _page.SelectPatch = row;
            _page.EditCommand.Execute(null);
            var edit = (EditPatchPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<IEditPatchPageViewModel>();
            Assert.Equal("12.0.0", edit.OsVersion);

            // 12.0.0 comes already checked from the patch. Checking 11.2.1 adds a second version,
            // and the saved text joins the checked versions with "; " in the list's order, giving
            // "11.2.1 (15.4.848); 12.0.0".
            edit.OsVersionCollection.Single(v => v.VersionName == "11.2.1 (15.4.848)").IsChecked = true;
            edit.Name = "Probe update 2";
            edit.CommitCommand.Execute(null);

            // The commit finishes asynchronously, so the test polls the row before it reads the
            // server's seed.
            Assert.True(WaitUntil(() => row.OsVersion == "11.2.1 (15.4.848); 12.0.0"));
            Assert.Equal("Probe update 2", row.Name);
            var saved = _fixture.Server.Seed.AfterSales.Patches.Single(p => p.Id == "p002");
            Assert.Equal(("Probe update 2", "11.2.1 (15.4.848); 12.0.0"), (saved.PatchName, saved.MaxVersion));
        }
    }
}
