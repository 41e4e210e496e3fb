/*
 * Tests miviVelClientManager against the fixture's server with one seeded account. Each test makes
 * its own client and disposes it at the end. The tests cover a good login, a wrong password, a
 * logoff that clears the server's sessions, a second login of the same account that replaces the
 * first connection, and recovery after the server drops every link. They share the "AppManager"
 * collection, so none of them runs in parallel with other tests of that collection.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Client
{
    [Collection("AppManager")]
    public class CloudClientTests : IClassFixture<CloudClientFixture>
    {
        /// <summary>
        /// The seeded account; every test logs in with it.
        /// </summary>
        private const string Account = "doctor";
        private const string Password = "doctor123";
        private readonly CloudClientFixture _fixture;

        public CloudClientTests(CloudClientFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void LoginWithSeededAccountSucceeds()
        {
            using (var client = new miviVelClientManager())
            {
                Assert.True(client.IsConnected);
                Assert.Equal(LoginStatus.Success, client.Login(Account, Password, LoginSource.PersonalComputer, "client-1"));
            }
        }

        [Fact]
        public void LoginWithWrongPasswordGivesWrongPassword()
        {
            using (var client = new miviVelClientManager())
            {
                Assert.Equal(LoginStatus.WrongPassword, client.Login(Account, "wrong", LoginSource.PersonalComputer, "client-1"));
            }
        }

        [Fact]
        public void LogoffEndsTheSession()
        {
            using (var client = new miviVelClientManager())
            {
                client.Login(Account, Password, LoginSource.PersonalComputer, "client-1");

                Assert.Equal(LogoffStatus.Success, client.LogoutAsync().Result);
                // This checks every connection the server holds, not only this client's, so a
                // session left open by another client would fail the test.
                Assert.All(_fixture.Server.Connections, c => Assert.Null(c.SessionId));
            }
        }

        [Fact]
        public void LoginOfTheSameAccountElsewhereReplacesTheConnection()
        {
            using (var first = new miviVelClientManager())
            using (var second = new miviVelClientManager())
            {
                // ConnectionReplaced is raised on the client's own thread, so the test waits on an
                // event for at most 5 s instead of reading a flag at once.
                var replaced = new ManualResetEventSlim();
                first.ConnectionReplaced += (sender, e) => replaced.Set();
                first.Login(Account, Password, LoginSource.PersonalComputer, "client-1");

                Assert.Equal(LoginStatus.Success, second.Login(Account, Password, LoginSource.PersonalComputer, "client-2"));
                Assert.True(replaced.Wait(TimeSpan.FromSeconds(5)));
                // The replaced client is left disconnected, not merely logged out.
                Assert.False(first.IsConnected);
            }
        }

        [Fact]
        public void ConnectionKeeperBringsTheClientBackOnlineAfterADrop()
        {
            using (var client = new miviVelClientManager())
            {
                client.Login(Account, Password, LoginSource.PersonalComputer, "client-1");
                // Kept so the test can tell a new link from the dropped one.
                var droppedLeaf = client.Leaf;

                _fixture.Server.DropConnections();

                var watch = Stopwatch.StartNew();
                // The client may still report IsConnected on the old link before it notices the
                // drop, so the loop waits for both a connection and a different leaf. It polls
                // every 100 ms for up to 10 s.
                while (!(client.IsConnected && client.Leaf != droppedLeaf) && watch.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(100);
                }
                Assert.True(client.IsConnected);
                Assert.NotSame(droppedLeaf, client.Leaf);
                // Getting back online does not prove the server accepts the account again, so the
                // test logs in once more on the new link.
                Assert.Equal(LoginStatus.Success, client.Login(Account, Password, LoginSource.PersonalComputer, "client-1"));
            }
        }
    }
}
