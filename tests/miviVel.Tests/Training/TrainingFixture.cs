using System;
using System.Collections.Concurrent;
using System.Threading;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using miviVel.Tests.Managers;
using miviVel.Tests.Plugins;

namespace miviVel.Tests.Training
{
    /// <summary>
    /// The program started on the stand-in with "doctor" logged in and its data loaded as the main
    /// page loads it; the hints the view models show are kept in Hints.
    /// </summary>
    public class TrainingFixture : ManagersFixture, IDisposable
    {
        public ConcurrentQueue<string> Hints { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// The poster of video v001, a file of the storage server.
        /// </summary>
        public byte[] VideoPoster { get; } = { 0x89, 0x50, 0x4E, 0x47, 0x01 };

        public TrainingFixture()
        {
            Server.Files.Put("poster-v001", VideoPoster);
            AppManager.Instance.GetManager<ILoginManager>().AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, true, false);
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<ITrainingManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataAfterShowMainPage();
            AppManager.Instance.GetManager<IUIManager>().RegisterHintMessageIndicatorCreator(() => new PluginsFixture.HintRecorder(Hints));
        }

        public new void Dispose()
        {
            AppManager.Instance.GetManager<ILoginManager>().LogOffAsync(false, false, false).Wait();
            base.Dispose();
        }

        /// <summary>
        /// Waits until the condition holds (the view models work in the background).
        /// </summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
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
