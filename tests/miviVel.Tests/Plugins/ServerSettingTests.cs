using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels;
using Xunit;

namespace miviVel.Tests.Plugins
{
    [Collection("AppManager")]
    public class ServerSettingTests : IClassFixture<PluginsFixture>
    {
        private readonly PluginsFixture _fixture;
        private readonly ISystemManager _systemManager = AppManager.Instance.GetManager<ISystemManager>();

        public ServerSettingTests(PluginsFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The settings list the stand-in; a server added by name becomes the default on save and
        /// the client connects to it.
        /// </summary>
        [Fact]
        public void AddedServerBecomesTheDefaultAndIsConnected()
        {
            var original = _systemManager.ServerConfig.DedaultServerUrl;
            var serverSetting = new ServerSettingViewModel(false);
            Assert.Equal($"127.0.0.1:{_fixture.Server.Port}", serverSetting.SelectedServer.ServerAddress);
            var changed = false;
            serverSetting.ServerChanged += (sender, e) => changed = true;
            try
            {
                serverSetting.NewServerAddress = $"localhost:{_fixture.Server.Port}";
                serverSetting.AddCommand.Execute(null);
                PluginsFixture.WaitUntil(() => serverSetting.SelectedServer.ServerAddress == $"localhost:{_fixture.Server.Port}");
                serverSetting.SaveCommand.Execute(null);
                PluginsFixture.WaitUntil(() => changed);

                Assert.Equal($"localhost:{_fixture.Server.Port}", _systemManager.ServerConfig.DedaultServerUrl.ServerAddress);
                Assert.Equal("localhost", _systemManager.ServerAddress);
                Assert.True(AppManager.Instance.GetManager<IvCloudClientManager>().Leaf.Online);
            }
            finally
            {
                _systemManager.ServerConfig.DedaultServerUrl = original;
            }
        }

        /// <summary>
        /// An address with a space, only digits, a numeric host of fewer than four parts, more
        /// than one colon, a port that is not a number, or one already listed is refused with a hint,
        /// and nothing is added.
        /// </summary>
        [Theory]
        [InlineData("my server", "InvalidServer")]
        [InlineData("12345", "CheckServerAddress")]
        [InlineData("10.1:80", "CheckServerAddress")]
        [InlineData("a:1:2", "CheckServerAddress")]
        [InlineData("localhost:abc", "CheckServerAddress")]
        [InlineData("", "CheckServerAddress")]
        [InlineData(null, "ServerExist")]
        public void AWrongAddressIsRefused(string address, string hint)
        {
            var serverSetting = new ServerSettingViewModel(false);
            var count = serverSetting.ServerUrls.Count;
            while (_fixture.Hints.TryDequeue(out _))
            {
            }
            serverSetting.NewServerAddress = address ?? serverSetting.ServerUrls.First().ServerAddress;
            serverSetting.AddCommand.Execute(null);

            PluginsFixture.WaitUntil(() => _fixture.Hints.Contains(hint));
            Assert.Equal(count, serverSetting.ServerUrls.Count);
        }
    }
}
