using System;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The account's own terminals, and a terminal added to them on the add-terminal page. The
    /// stand-in gives the doctor US-1; US-2 is the nurse's and US-3 nobody's yet.
    /// </summary>
    [Collection("AppManager")]
    public class TerminalTests : IClassFixture<PluginsFixture>, IDisposable
    {
        private readonly PluginsFixture _fixture;
        private readonly IAccountManager _accountManager = AppManager.Instance.GetManager<IAccountManager>();

        public TerminalTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            _fixture.LogIn();
        }

        public void Dispose()
        {
            _fixture.LogOff();
        }

        /// <summary>
        /// The page offers the organizations of the region chosen; one outside China has no
        /// province.
        /// </summary>
        [Fact]
        public void ATerminalAddedByItsUniqueIdIsListedWithTheAccountsOwn()
        {
            Assert.Contains("US-1", _accountManager.Terminals.Select(t => t.Name));
            // Each region chosen loads its organizations: one region at a time, as a person picks them.
            var page = new AddNewTerminalViewModel(string.Empty, false, false);
            PluginsFixture.WaitUntil(() => !page.IsBusy);
            page.SelectedProvince = "Guangdong";
            PluginsFixture.WaitUntil(() => page.OrganizationList.Select(o => o.OrganizationName).SequenceEqual(new[] { "Clinic", "Hospital" }));
            page.SelectedCountry = "Romania";
            PluginsFixture.WaitUntil(() => page.OrganizationList.Select(o => o.DisplayName).SequenceEqual(new[] { "Spitalul de urgenta" }));

            page.TerminalUniqueId = "UID-3";
            PluginsFixture.WaitClosed(page, () => page.SubmitCommand.Execute(null));

            Assert.Contains("AssignTerminalSuccess", _fixture.Hints);
            Assert.Contains("US-3", _accountManager.Terminals.Select(t => t.Name));
        }

        /// <summary>
        /// On the page's older way the terminal is found by its name, and its password must be right.
        /// </summary>
        [Fact]
        public void ATerminalAddedByNameNeedsItsPassword()
        {
            // The name is typed once the page shows: the flag the page is opened with is set after
            // the search the name starts, which answers at once here, with no UI thread to wait for.
            var page = new AddNewTerminalViewModel(string.Empty, false, false) { UseOldAssignTerminalSulotion = true, TerminalName = "US-2" };
            PluginsFixture.WaitUntil(() => page.TerminalIsExsit);
            page.Password = page.RepeatPassword = "us1pass";
            page.SubmitCommand.Execute(null);
            try { PluginsFixture.WaitUntil(() => _fixture.Hints.Contains("TerminalWrongPassword")); } catch { throw new Exception($"{page.IsBusy}|{page.TerminalIsExsit}|{string.Join(",", _fixture.Hints)}|{string.Join(",", _accountManager.Terminals.Select(t => t.Name))}"); }
            Assert.DoesNotContain("US-2", _accountManager.Terminals.Select(t => t.Name));

            page.Password = page.RepeatPassword = "us2pass";
            PluginsFixture.WaitClosed(page, () => page.SubmitCommand.Execute(null));

            Assert.Contains("AssignTerminalSuccess", _fixture.Hints);
            Assert.Contains("US-2", _accountManager.Terminals.Select(t => t.Name));
        }

        /// <summary>
        /// A name no terminal has creates the terminal in the organization chosen, with a
        /// picture of the user's own as its cover.
        /// </summary>
        [Fact]
        public void ANewTerminalIsCreatedWithItsOwnCover()
        {
            var page = new AddNewTerminalViewModel(string.Empty, false, false) { UseOldAssignTerminalSulotion = true };
            PluginsFixture.WaitUntil(() => !page.IsBusy);
            page.SelectedProvince = "Guangdong";
            PluginsFixture.WaitUntil(() => page.SelectedOrganization?.OrganizationName == "Clinic");
            page.TerminalName = "US-9";
            PluginsFixture.WaitUntil(() => _fixture.Hints.Contains("TerminalNotExist"));
            page.Password = page.RepeatPassword = "us9pass";
            page.TerminalModel = "M9";
            page.TerminalDescription = "Room 9";
            var cover = QrCodeGenerator.GenerateImage("US-9");
            page.TerminalImage.ImageData = cover;
            PluginsFixture.WaitClosed(page, () => page.SubmitCommand.Execute(null));

            Assert.Contains("CreateTerminalSuccess", _fixture.Hints);
            var terminal = _accountManager.Terminals.Single(t => t.Name == "US-9");
            Assert.Equal(cover, AppManager.Instance.GetManager<ILiveUSManager>().GetCoverImage(terminal.FileToken, false).Result);
        }
    }
}
