/*
 * Tests login through the shared login manager: the status the Login event reports for a right
 * password, a wrong password or an unknown account; what a fresh LocalDataManager reads back as
 * the last login; and that account settings written to the account's folder take effect once
 * main-page data is loaded. Each test logs off in finally and asserts only afterwards.
 */
using System;
using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Managers
{
    [Collection("AppManager")]
    public class LoginManagerTests : IClassFixture<ManagersFixture>
    {
        private readonly ManagersFixture _fixture;
        private readonly ILoginManager _loginManager = AppManager.Instance.GetManager<ILoginManager>();

        public LoginManagerTests(ManagersFixture fixture)
        {
            _fixture = fixture;
        }

        [Theory]
        [InlineData("doctor", "doctor123", LoginStatus.Success)]
        [InlineData("doctor", "wrong", LoginStatus.WrongPassword)]
        [InlineData("nobody", "doctor123", LoginStatus.WrongAccount)]
        public void LoginRaisesLoginWithTheStatus(string accountName, string password, LoginStatus expected)
        {
            // Stays null if Login is never raised; the later assertion then throws and fails the
            // test.
            LoginArgs raised = null;
            EventHandler<LoginArgs> onLogin = (sender, e) => raised = e;
            _loginManager.Login += onLogin;
            try
            {
                _loginManager.AccountLogin(0, accountName, password, LoginSource.PersonalComputer, true, false);
            }
            finally
            {
                _loginManager.Login -= onLogin;
                _loginManager.LogOffAsync(false, false, false).Wait();
            }

            Assert.Equal(expected, raised.LoginStatus);
            // Every case, including the refused ones, must report an online login.
            Assert.False(raised.IsOffLine);
        }

        /// <summary>
        /// The next start of the program finds the account in the profile file; its password only
        /// when it was to be remembered.
        /// </summary>
        [Theory]
        [InlineData(true, "doctor123")]
        [InlineData(false, "")]
        public void LoginKeepsTheProfileForTheNextStart(bool rememberPassword, string keptPassword)
        {
            _loginManager.AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, rememberPassword, false);
            _loginManager.LogOffAsync(false, false, false).Wait();

            // A new LocalDataManager reads the profile file as a later start of the program would,
            // apart from the instance the singleton holds.
            var nextStart = new LocalDataManager();
            // The address is copied from the running system manager before ProfileOfLastLogin is
            // read, so the profile is looked up for the same server the login used.
            nextStart.AccountProfileConfig.ServerAddress = AppManager.Instance.GetManager<ISystemManager>().ServerAddress;
            Assert.Equal("a0000001", nextStart.ProfileOfLastLogin.AccountId);
            Assert.Equal("doctor", nextStart.ProfileOfLastLogin.AccountName);
            // With rememberPassword false the kept password must be the empty string, not null.
            Assert.Equal(keptPassword, nextStart.ProfileOfLastLogin.AccountPassord);
        }

        /// <summary>
        /// Settings an earlier session saved for the account are in force once its data is loaded
        /// after the login, as the main page loads it.
        /// </summary>
        [Fact]
        public void AccountSettingsLoadAfterLogin()
        {
            // The folder is named by the account id a0000001, which the profile test shows is
            // doctor's id.
            var accountFolder = Path.Combine(_fixture.RootFolder, "Alsaren.MiviVel", "a0000001");
            Directory.CreateDirectory(accountFolder);
            // The JSON holds one setting group, ReportSetting, with AutoFinishRecord set to true;
            // the file is written before login so the later load finds it.
            File.WriteAllText(Path.Combine(accountFolder, "UserSetting.conf"),
                "[{\"Name\":\"ReportSetting\",\"Parameters\":[{\"Name\":\"AutoFinishRecord\",\"Type\":\"Bool\",\"Value\":true}]}]");
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            var loaded = false;
            EventHandler onLoaded = (sender, e) => loaded = true;
            systemManager.AccountSettingLoaded += onLoaded;
            try
            {
                _loginManager.AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, true, false);
                // Both loads run after the login, local data before system settings, and the
                // AccountSettingLoaded handler is already attached when they do.
                AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
                systemManager.LoadDataBeforeShowMainPage();
            }
            finally
            {
                systemManager.AccountSettingLoaded -= onLoaded;
                _loginManager.LogOffAsync(false, false, false).Wait();
            }

            Assert.True(loaded);
            // GetValue would return the default false if the setting were absent, so true proves
            // the file was read.
            Assert.True(systemManager.GetValue("AutoFinishRecord", false));
        }
    }
}
