using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Protocol.Infrastructures;
using miviVel.Mac.Helpers;
using miviVel.Mac.Manager;
using miviVel.Mac.Utilities;
using miviVel.Server;
using miviVel.Tests.Managers;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The program started as it starts (AppManager.Initialize on the Mac PlatformManager, root
    /// folder a temporary one) with the server stand-in chosen in the settings. The hints the view
    /// models show are kept in Hints.
    /// </summary>
    public class PluginsFixture : IDisposable
    {
        public CloudServer Server { get; }

        public string RootFolder { get; }

        public ConcurrentQueue<string> Hints { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// The messages of the message boxes shown; each box is answered with Ok.
        /// </summary>
        public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

        public PluginsFixture()
        {
            Server = new CloudServer(Path.Combine(AppContext.BaseDirectory, "Plugins", "plugins-seed.json"));
            Server.Start(0);
            RootFolder = Directory.CreateTempSubdirectory("miviVel").FullName;

            var address = $"127.0.0.1:{Server.Port}";
            Directory.CreateDirectory(Path.Combine(RootFolder, "Alsaren.MiviVel"));
            File.WriteAllText(Path.Combine(RootFolder, "Alsaren.MiviVel", "UserCommonSetting.conf"),
                "[{\"Name\":\"UserCommonSetting\",\"Parameters\":[{\"Name\":\"Server\",\"Type\":\"Source\",\"Value\":{\"Source\":[\"" + address
                + "\"],\"DefaultValue\":\"" + address + "\"}},{\"Name\":\"" + address + "\",\"Type\":\"String\",\"Value\":\"" + address + "\"}]}]");
            Restart();
        }

        /// <summary>
        /// Starts the program again on the same folders, as after quitting it.
        /// </summary>
        public void Restart()
        {
            ManagersFixture.ResetAppManager();
            var platformManager = new PlatformManager(() => { }, RootFolder, new DbHelper(), new ImageHelper(), new QrCodeImageCreator(),
                action => action(), action => action(), () => { });
            AppManager.Instance.Initialize(platformManager);
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            uiManager.RegisterHintMessageIndicatorCreator(() => new HintRecorder(Hints));
            uiManager.RegisterMessageBoxCreator((title, message, buttons, owner, negativeText, positiveText) => new MessageRecorder(Messages, message));
        }

        /// <summary>
        /// Logs the account in through the login page, as the program does, and loads its data as
        /// the main page does once it shows.
        /// </summary>
        public void LogIn(string accountName = "doctor", string password = "doctor123")
        {
            var loginPage = new LoginPageViewModel { AccountName = accountName, Password = password };
            WaitClosed(loginPage, () => loginPage.LoginCommand.Execute(null));
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataAfterShowMainPage();
        }

        /// <summary>
        /// Opens the main page and logs the account in through the login page it asks for, as the
        /// program starts; returns once the main page shows the account.
        /// </summary>
        public static MainPageViewModel ShowMainPage(string accountName = "doctor", string password = "doctor123")
        {
            var mainPage = new MainPageViewModel(LoginSource.PersonalComputer);
            var loginPage = (LoginPageViewModel)AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ILoginPageViewModel>();
            loginPage.AccountName = accountName;
            loginPage.Password = password;
            loginPage.LoginCommand.Execute(null);
            WaitUntil(() => mainPage.IsVisible && mainPage.HasLoadUserInfo);
            return mainPage;
        }

        public void LogOff()
        {
            AppManager.Instance.GetManager<ILoginManager>().LogOffAsync(false, false, false).Wait();
        }

        /// <summary>
        /// Runs the action and waits until the page asks to close.
        /// </summary>
        public static void WaitClosed(BasePageViewModel page, Action action)
        {
            var closed = new ManualResetEventSlim();
            EventHandler onClosed = (sender, e) => closed.Set();
            page.ClosedRequest += onClosed;
            try
            {
                action();
                if (!closed.Wait(TimeSpan.FromSeconds(10)))
                {
                    throw new TimeoutException($"{page.GetType().Name} did not close");
                }
            }
            finally
            {
                page.ClosedRequest -= onClosed;
            }
        }

        /// <summary>
        /// Waits until the condition holds (the managers and view models work in the background).
        /// </summary>
        public static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!Holds(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("Condition not met");
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The view models change their lists on the threads the server's answers come on (the
        /// main dispatcher runs inline here), so a read that meets a change is tried again.
        /// </summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception e) when (e is InvalidOperationException || e is NullReferenceException || e is ArgumentException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            ManagersFixture.ResetAppManager();
            Server.Dispose();
        }

        private class MessageRecorder : IMessageBox
        {
            private readonly ConcurrentQueue<string> _messages;
            private readonly string _message;

            public MessageRecorder(ConcurrentQueue<string> messages, string message)
            {
                _messages = messages;
                _message = message;
            }

            public MessageBoxResult ShowDialog()
            {
                _messages.Enqueue(_message);
                return MessageBoxResult.Ok;
            }
        }

        internal class HintRecorder : IHintMessageIndicator
        {
            private readonly ConcurrentQueue<string> _hints;

            public HintRecorder(ConcurrentQueue<string> hints)
            {
                _hints = hints;
            }

            public void Show(string message)
            {
                _hints.Enqueue(message);
            }
        }
    }
}
