using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The main page as the program opens it: it asks for a login first, then shows the account
    /// and the plugins of its features that this platform has (Remedical here; the doctor's
    /// DiagnosisTerm feature has no plugin on this platform).
    /// </summary>
    [Collection("AppManager")]
    public class MainPageTests : IClassFixture<PluginsFixture>
    {
        private readonly PluginsFixture _fixture;

        public MainPageTests(PluginsFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void AfterTheLoginTheMainPageShowsTheAccountAndItsPlugins()
        {
            var mainPage = new MainPageViewModel(LoginSource.PersonalComputer);
            try
            {
                Assert.False(mainPage.IsVisible);
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                var loginPage = (LoginPageViewModel)uiManager.GetPageViewModel<ILoginPageViewModel>();
                loginPage.AccountName = "doctor";
                loginPage.Password = "doctor123";
                loginPage.LoginCommand.Execute(null);

                PluginsFixture.WaitUntil(() => mainPage.IsVisible && mainPage.HasLoadUserInfo);
                Assert.Equal("Doc", mainPage.UserName);
                var plugins = ClientPluginContainer.AvailablePlugins.Select(p => p.Type).ToList();
                Assert.Contains(PluginType.Remedical, plugins);
                Assert.DoesNotContain(PluginType.DiagnosisTerm, plugins);
            }
            finally
            {
                mainPage.Dispose();
                _fixture.LogOff();
            }
        }

        /// <summary>
        /// A wrong password keeps the login page open and tells why; the main page stays hidden.
        /// </summary>
        [Fact]
        public void AWrongPasswordKeepsTheMainPageHidden()
        {
            var mainPage = new MainPageViewModel(LoginSource.PersonalComputer);
            var loginPage = (LoginPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ILoginPageViewModel>();
            try
            {
                loginPage.AccountName = "doctor";
                loginPage.Password = "wrong";
                loginPage.LoginCommand.Execute(null);

                PluginsFixture.WaitUntil(() => loginPage.Status == LoginPageViewModel.LoginProccessStatus.WrongPassword);
                Assert.False(mainPage.IsVisible);
            }
            finally
            {
                // The user closes the login window: the main page gives up waiting for a login.
                loginPage.CloseCommand.Execute(null);
                mainPage.Dispose();
            }
        }
    }
}
