/*
 * Exercises the version upgrader and the password change through the shared AppManager singleton.
 * Each test logs an account in on the fixture's server, acts, and logs off in a finally block, so
 * the next test in the collection starts logged out. Events are captured by a handler attached
 * just before the action and detached after it, so the list holds only what this test caused.
 * Assertions run after logoff, so a failing one never leaves a session open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Managers
{
    /// <summary>
    /// The collection puts these tests in one xunit collection with the other manager tests, so
    /// they run one after another against the single AppManager instance rather than in parallel.
    /// </summary>
    [Collection("AppManager")]
    public class AccountAndVersionTests : IClassFixture<ManagersFixture>
    {
        private readonly ManagersFixture _fixture;
        /// <summary>
        /// Taken from the process-wide singleton when the class is built, so every test instance
        /// works on the same login manager and its login state.
        /// </summary>
        private readonly ILoginManager _loginManager = AppManager.Instance.GetManager<ILoginManager>();

        public AccountAndVersionTests(ManagersFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The program is 1.0 on the Mac: the stand-in holds 0.9 and 1.1 for the Mac and 9.0 for the
        /// PC. Once 1.1 is gone there is no newer version.
        /// </summary>
        [Fact]
        public void AManualCheckFindsANewerVersionOfThePlatformWithItsDescription()
        {
            var upgrader = AppManager.Instance.GetManager<IvCloudClientManager>().Upgrader;
            var found = new List<NewVersionFoundEventArgs>();
            EventHandler<NewVersionFoundEventArgs> onFound = (sender, e) => found.Add(e);
            _loginManager.AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, true, false);
            upgrader.NewVersionFound += onFound;
            try
            {
                // The first check should find 1.1; removing 1.1 from the server's seed before the
                // second check leaves nothing newer, so the two events arrive in call order as
                // found and then latest.
                upgrader.StartCheckNewVersion(true);
                _fixture.Server.Seed.Upgrades.RemoveAll(u => u.Version == "1.1.0.0");
                upgrader.StartCheckNewVersion(true);
            }
            finally
            {
                upgrader.NewVersionFound -= onFound;
                _loginManager.LogOffAsync(false, false, false).Wait();
            }

            // The sequence comparison also fails if the event was raised a third time or only
            // once.
            Assert.Equal(new[] { VersionCheckStatus.FoundNewVersion, VersionCheckStatus.CurrentIsLatestVersion }, found.Select(e => e.VersionCheckStatus));
            Assert.Equal((new Version(1, 1, 0, 0), "Records can be recovered"), (found[0].PackageInfo.Version, found[0].PackageInfo.Description));
        }

        /// <summary>
        /// A wrong original password changes nothing; after a change only the new password logs in.
        /// </summary>
        [Fact]
        public void TheNewPasswordLogsInOnceTheOriginalOneIsRight()
        {
            var account = AppManager.Instance.GetManager<IvCloudClientManager>().Account;
            _loginManager.AccountLogin(0, "nurse", "nurse123", LoginSource.PersonalComputer, true, false);
            try
            {
                // The wrong original password goes first so that nurse123 is still the password
                // for the second call; had the first call changed it, the second would fail.
                Assert.Equal(ChangePasswordResult.WrongOriginalPassword, account.ChangePasswordAsync("nurse999", "nurse456").Result);
                Assert.Equal(ChangePasswordResult.Success, account.ChangePasswordAsync("nurse123", "nurse456").Result);
            }
            finally
            {
                _loginManager.LogOffAsync(false, false, false).Wait();
            }

            // Both logins run after the change and each logs off before the next, so the old
            // password must be refused and the new one accepted.
            Assert.Equal(new[] { LoginStatus.WrongPassword, LoginStatus.Success }, new[] { Login("nurse123"), Login("nurse456") });
        }

        /// <summary>
        /// Returns the one status the Login event reported for this login; Single throws if the
        /// event was raised zero times or more than once, which fails the calling test.
        /// </summary>
        private LoginStatus Login(string password)
        {
            var statuses = new List<LoginStatus>();
            EventHandler<LoginArgs> onLogin = (sender, e) => statuses.Add(e.LoginStatus);
            _loginManager.Login += onLogin;
            try
            {
                _loginManager.AccountLogin(0, "nurse", password, LoginSource.PersonalComputer, true, false);
            }
            finally
            {
                _loginManager.Login -= onLogin;
                _loginManager.LogOffAsync(false, false, false).Wait();
            }
            return statuses.Single();
        }
    }
}
