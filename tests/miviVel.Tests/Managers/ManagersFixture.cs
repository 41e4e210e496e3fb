using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using miviVel.Mac.Helpers;
using miviVel.Mac.Manager;
using miviVel.Mac.Utilities;
using miviVel.Server;

namespace miviVel.Tests.Managers
{
    /// <summary>
    /// The program's start on a temporary root folder where a user chose the server stand-in (on
    /// a free port) before: AppManager.Initialize with the Mac PlatformManager. The errors logged
    /// while AppManager initializes are kept.
    /// </summary>
    public class ManagersFixture : IDisposable
    {
        public CloudServer Server { get; }

        public string RootFolder { get; }

        public IReadOnlyList<string> InitializeErrors { get; }

        public ManagersFixture()
        {
            Server = new CloudServer(Path.Combine(AppContext.BaseDirectory, "Managers", "managers-seed.json"));
            Server.Start(0);
            RootFolder = Directory.CreateTempSubdirectory("miviVel").FullName;

            // Other test classes of this process may have set up the app manager already: start
            // again as a new process would.
            ResetAppManager();

            // The server a user chose earlier, kept in the settings all accounts share.
            var address = $"127.0.0.1:{Server.Port}";
            Directory.CreateDirectory(Path.Combine(RootFolder, "Alsaren.MiviVel"));
            File.WriteAllText(Path.Combine(RootFolder, "Alsaren.MiviVel", "UserCommonSetting.conf"),
                "[{\"Name\":\"UserCommonSetting\",\"Parameters\":[{\"Name\":\"Server\",\"Type\":\"Source\",\"Value\":{\"Source\":[\"" + address
                + "\"],\"DefaultValue\":\"" + address + "\"}},{\"Name\":\"" + address + "\",\"Type\":\"String\",\"Value\":\"" + address + "\"}]}]");

            var logEngine = new ErrorLogEngine();
            Logger.RegisterEngine(logEngine);
            var platformManager = new PlatformManager(() => { }, RootFolder, new DbHelper(), new ImageHelper(), new QrCodeImageCreator(),
                action => action(), action => action(), () => { });
            AppManager.Instance.Initialize(platformManager);
            InitializeErrors = logEngine.Stop();
        }

        public void Dispose()
        {
            ResetAppManager();
            Server.Dispose();
        }

        /// <summary>
        /// Ends the managers registered so far and leaves an app manager as a process starts with.
        /// </summary>
        internal static void ResetAppManager()
        {
            AppManager.Instance.DisposeAllManagers();
            typeof(AppManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(AppManager).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        /// <summary>
        /// Keeps the errors logged until Stop.
        /// </summary>
        private class ErrorLogEngine : ILogEngine
        {
            private readonly List<string> _errors = new List<string>();
            private bool _stopped;

            public void Write(LogLevel level, string message)
            {
                lock (_errors)
                {
                    if (!_stopped && level == LogLevel.Error)
                    {
                        _errors.Add(message);
                    }
                }
            }

            public IReadOnlyList<string> Stop()
            {
                lock (_errors)
                {
                    _stopped = true;
                    return _errors.ToList();
                }
            }
        }
    }
}
