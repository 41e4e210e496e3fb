using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.AfterSales
{
    /// <summary>
    /// A terminal's row of the after-sales page, made as the page makes it, driving the remote
    /// maintenance tasks against the terminals the stand-in plays (see the AfterSales part of
    /// managers-seed.json).
    /// </summary>
    [Collection("AppManager")]
    public class ServiceTerminalTests : IClassFixture<AfterSalesFixture>, IDisposable
    {
        private readonly AfterSalesFixture _fixture;
        private readonly IUIManager _uiManager = AppManager.Instance.GetManager<IUIManager>();
        private readonly string _downloadFolder = Directory.CreateTempSubdirectory("TerminalLog").FullName;
        private readonly List<ServiceTerminalViewModel> _rows = new List<ServiceTerminalViewModel>();

        public ServiceTerminalTests(AfterSalesFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The terminals a test connected are disconnected again, as the next test expects them.
        /// </summary>
        public void Dispose()
        {
            foreach (var row in _rows.Where(r => r.IsConnected))
            {
                row.ConnectCommand.Execute(null);
                Assert.True(WaitUntil(() => !row.IsConnected));
            }
        }

        /// <summary>
        /// The page lists the account's terminals, online ones first, and connects and
        /// disconnects the selected ones, which the manager then fetches as connected or not.
        /// </summary>
        [Fact]
        public void AfterSalesPageConnectsTheSelectedTerminals()
        {
            var page = new AfterSalesPageViewModel();
            page.Initialize().Wait();
            Assert.Equal(new[] { "Ward 1", "Ward 2", "Ward 4", "Ward 5", "Ward 3" }, page.TerminalDetailViews.Select(r => r.DisplayName));

            var row = page.TerminalDetailViews[0];
            row.Selected = true;
            page.BulkCommands[0].Execute(null);
            Assert.True(WaitUntil(() => row.IsConnected));
            Assert.True(Terminal("t001").IsConnected);

            page.BulkCommands[1].Execute(null);
            Assert.True(WaitUntil(() => !row.IsConnected && row.ConnectCommand.Description == "Connect"));
            Assert.False(Terminal("t001").IsConnected);
        }

        /// <summary>
        /// Offline: the server finds no such terminal. Hung: the terminal never answers and the
        /// connect times out. No RemoteMaintain capability: refused before any request.
        /// </summary>
        [Theory]
        [InlineData("t003", DetailType.ConnectedError)]
        [InlineData("t004", DetailType.ConnectedError)]
        [InlineData("t005", DetailType.VersionError)]
        public void ConnectThatFailsLeavesTheTerminalUnconnected(string terminalId, DetailType expected)
        {
            var row = Row(terminalId);

            row.ConnectCommand.Execute(null);

            Assert.True(WaitUntil(() => row.TaskDetailType == expected && row.ConnectCommand.Description == "Connect", 15));
            Assert.False(row.IsConnected);
        }

        /// <summary>
        /// A connect cancelled while it runs leaves the terminal unconnected on the server too.
        /// </summary>
        [Fact]
        public void ACancelledConnectLeavesTheTerminalUnconnected()
        {
            var row = Row("t001");
            var finished = false;

            row.ConnectCommand.Execute(null);
            row.ConnectCommand.Execute(null);
            AppManager.Instance.GetManager<IRemoteManagementManager>().ProcessChanged += (sender, e) => finished |= e.RunTaskStatus == TaskStatus.Finished;

            Assert.True(WaitUntil(() => finished));
            Assert.Equal("Connect", row.ConnectCommand.Description);
            row.GetLogCommand.Execute(null);
            ((SelectDateRangePageViewModel)_uiManager.GetPageViewModel<ISelectDateRangePageViewModel>()).ConfirmCommand.Execute(null);
            Assert.True(WaitUntil(() => row.TaskDetailType == DetailType.GetLogDeny));
        }

        /// <summary>
        /// The terminal packs the logs from the first day up to the end of the last one; the
        /// archive is downloaded into the terminal's folder. t002 takes the task as a script, here
        /// from a computer whose culture writes dates and times with dots.
        /// </summary>
        [Theory]
        [InlineData("t001", "US-01(Ward 1)", "")]
        [InlineData("t002", "US-02(Ward 2)", "fi-FI")]
        public void GetLogDownloadsTheLogsOfTheDateRange(string terminalId, string folder, string culture)
        {
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                var row = Connected(terminalId);

                row.GetLogCommand.Execute(null);
                var range = (SelectDateRangePageViewModel)_uiManager.GetPageViewModel<ISelectDateRangePageViewModel>();
                range.SelectDateType = DateType.CustomTimeRange.ToString();
                range.DateTimeFrom = new DateTime(2025, 6, 1, 0, 0, 0, DateTimeKind.Utc);
                range.DateTimeTo = new DateTime(2025, 6, 3, 0, 0, 0, DateTimeKind.Utc);
                range.ConfirmCommand.Execute(null);

                Assert.True(WaitUntil(() => row.TaskDetailType == DetailType.GetLogSuccess && !row.Working));
                Assert.True(row.OpenFolderCommand.IsVisible);
                using (var zip = ZipFile.OpenRead(Path.Combine(_downloadFolder, folder, "2025-06-01~2025-06-03.zip")))
                {
                    Assert.Equal(new[] { "scanner-0601.log", "scanner-0603.log" }, zip.Entries.Select(e => e.Name).OrderBy(n => n));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// Only the patches for the terminal's OS are offered.
        /// </summary>
        [Fact]
        public void PushPatchInstallsItOnTheTerminal()
        {
            var row = Connected("t001");

            row.PushPatchCommand.Execute(null);
            var select = (SelectPatchPageViewModel)_uiManager.GetPageViewModel<ISelectPatchPageViewModel>();
            Assert.True(WaitUntil(() => !select.IsBusy && select.PatchInfos.Any()));
            Assert.Equal(new[] { "Fix display" }, select.PatchInfos.Select(p => p.Name));
            select.SelectPatch = select.PatchInfos[0];
            select.OkCommand.Execute(null);

            Assert.True(WaitUntil(() => row.TaskDetailType == DetailType.PushPatchSuccess));
            Assert.Equal(1.0, row.Percent);
            Assert.False(row.Working);
            Assert.Contains("Fix display", _fixture.Server.Seed.AfterSales.Terminals.Single(t => t.Id == "t001").Patches);
        }

        /// <summary>
        /// The remote control page loads the terminal's API tree; running an action of an API
        /// changes its value on the terminal, and the tree comes back with it.
        /// </summary>
        [Fact]
        public void RemoteControlExecutesAnApiOnTheTerminal()
        {
            var row = Connected("t001");

            row.RemoteControlCommand.Execute(null);
            var page = (RemoteServiceLiveViewModel)_uiManager.GetPageViewModel<IRemoteServiceLiveViewModel>();
            try
            {
                Assert.True(WaitUntil(() => Api(page, "Root.Display.Brightness")?.DisplayValue == "Medium"));
                Assert.Null(Api(page, "Root.Display.Panel").ActionViewModel);

                Api(page, "Root.Display.Brightness").ActionViewModel.ExecuteCommand.Execute("High");

                Assert.True(WaitUntil(() => Api(page, "Root.Display.Brightness").DisplayValue == "High" && Api(page, "Root.Display.Brightness").Selected));
            }
            finally
            {
                page.CloseCommand.Execute(null);
            }
            Assert.Equal(string.Empty, AppManager.Instance.GetManager<IRemoteManagementManager>().RemoteControlTerminalId);
        }

        private ServiceTerminalViewModel Row(string terminalId)
        {
            var row = new ServiceTerminalViewModel(Terminal(terminalId), _downloadFolder);
            _rows.Add(row);
            return row;
        }

        private ServiceTerminalViewModel Connected(string terminalId)
        {
            var row = Row(terminalId);
            row.ConnectCommand.Execute(null);
            Assert.True(WaitUntil(() => row.IsConnected));
            return row;
        }

        private static Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.TerminalDetail Terminal(string terminalId)
        {
            return AppManager.Instance.GetManager<IRemoteManagementManager>().GetTerminalsAsync(20).Result.Single(t => t.Id == terminalId);
        }

        private static ApiInfoViewModel Api(RemoteServiceLiveViewModel page, string path)
        {
            return page.RootApiInfos?.SelectMany(x => x.LevelFirstTranverse()).FirstOrDefault(x => x.Path == path);
        }

        internal static bool WaitUntil(Func<bool> condition, int seconds = 5)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
