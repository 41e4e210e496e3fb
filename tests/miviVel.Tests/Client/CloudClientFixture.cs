using System;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using miviVel.Server;

namespace miviVel.Tests.Client
{
    /// <summary>
    /// The server stand-in on a free port, and the managers the cloud client takes from the app
    /// manager registered as AppManager registers them: the platform, local data, then the system
    /// manager, whose server is set to the stand-in as a user adds a server.
    /// </summary>
    public class CloudClientFixture : IDisposable
    {
        public CloudServer Server { get; }

        public CloudClientFixture()
        {
            Server = new CloudServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Server.Start(0);
            var root = Directory.CreateTempSubdirectory("miviVel").FullName;
            Register<IPlatformManager>(() => new TestPlatformManager(root));
            Register<ILocalDataManager>(() => new LocalDataManager());
            Register<ISystemManager>(() => new SystemManager());
            var serverConfig = AppManager.Instance.GetManager<ISystemManager>().ServerConfig;
            var address = $"127.0.0.1:{Server.Port}";
            serverConfig.AddServerAddress(address);
            serverConfig.DedaultServerUrl = serverConfig.ServerUrls.First(x => x.ServerAddress == address);
        }

        /// <summary>
        /// Other tests in this process may have registered the manager already.
        /// </summary>
        private static void Register<T>(Func<T> create) where T : IClientManager
        {
            try
            {
                AppManager.Instance.GetManager<T>();
            }
            catch (NullReferenceException)
            {
                AppManager.Instance.RegisterManager(create());
            }
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
