using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using miviVel.Mac.Helpers;
using miviVel.Mac.Manager;
using miviVel.Mac.Utilities;
using miviVel.Server;
using miviVel.Tests.Managers;
using miviVel.Tests.Plugins;

namespace miviVel.Tests.Community
{
    /// <summary>
    /// The program started as it starts (AppManager.Initialize on the Mac PlatformManager, root
    /// folder a temporary one) with the server stand-in in the settings, the doctor logged in and
    /// its data loaded as the main page loads it. The other accounts of the seed connect as their
    /// own clients. The hints the view models show are kept in Hints; every message box is
    /// answered Yes.
    /// </summary>
    public class CommunityFixture : IDisposable
    {
        public CloudServer Server { get; }

        public string RootFolder { get; }

        public ConcurrentQueue<string> Hints { get; } = new ConcurrentQueue<string>();

        public CommunityFixture()
        {
            Server = new CloudServer(Path.Combine(AppContext.BaseDirectory, "Community", "community-seed.json"));
            Server.Start(0);
            RootFolder = Directory.CreateTempSubdirectory("miviVel").FullName;
            ManagersFixture.ResetAppManager();

            var address = $"127.0.0.1:{Server.Port}";
            Directory.CreateDirectory(Path.Combine(RootFolder, "Alsaren.MiviVel"));
            File.WriteAllText(Path.Combine(RootFolder, "Alsaren.MiviVel", "UserCommonSetting.conf"),
                "[{\"Name\":\"UserCommonSetting\",\"Parameters\":[{\"Name\":\"Server\",\"Type\":\"Source\",\"Value\":{\"Source\":[\"" + address
                + "\"],\"DefaultValue\":\"" + address + "\"}},{\"Name\":\"" + address + "\",\"Type\":\"String\",\"Value\":\"" + address + "\"}]}]");

            var platformManager = new PlatformManager(() => { }, RootFolder, new DbHelper(), new ImageHelper(), new QrCodeImageCreator(),
                action => action(), action => action(), () => { });
            AppManager.Instance.Initialize(platformManager);
            AppManager.Instance.GetManager<IUIManager>().RegisterHintMessageIndicatorCreator(() => new PluginsFixture.HintRecorder(Hints));
            AppManager.Instance.GetManager<IUIManager>().RegisterMessageBoxCreator((title, message, buttons, owner, no, yes) => new YesAnswer());
            LogIn();
        }

        /// <summary>
        /// Logs the account (the doctor unless named) in and loads its data as the main page loads it.
        /// </summary>
        public void LogIn(string accountName = "doctor", string password = "doctor123")
        {
            AppManager.Instance.GetManager<ILoginManager>().AccountLogin(0, accountName, password, LoginSource.PersonalComputer, true, false);
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IContactsManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IGroupManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IMessageManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataAfterShowMainPage();
            AppManager.Instance.GetManager<IContactsManager>().LoadDataAfterShowMainPage();
            AppManager.Instance.GetManager<IMessageManager>().LoadDataAfterShowMainPage();
            PluginsFixture.WaitUntil(() => AppManager.Instance.GetManager<IContactsManager>().ContactsAddresses.Any());
        }

        /// <summary>
        /// Logs the account off to log in again: the client's link is made anew for that.
        /// </summary>
        public void LogOff()
        {
            AppManager.Instance.GetManager<ILoginManager>().LogOffAsync(true, false, false).Wait();
        }

        /// <summary>
        /// The doctor opens the chat with the nurse from her profile.
        /// </summary>
        internal static ChatTablePageViewModel OpenChatWithNurse()
        {
            var profile = new ContactProfilePageViewModel("a0000002", "Nurse Ana", null);
            profile.SendMessageCommand.Execute(null);
            ChatTablePageViewModel page = null;
            PluginsFixture.WaitUntil(() => (page = AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<IChatTablePageViewModel>() as ChatTablePageViewModel) != null
                && !page.IsDisposed);
            return page;
        }

        public OtherAccount Connect(string name, string password)
        {
            return new OtherAccount(Server.Port, name, password);
        }

        public void Dispose()
        {
            AppManager.Instance.GetManager<ILoginManager>().LogOffAsync(false, false, false).Wait();
            ManagersFixture.ResetAppManager();
            Server.Dispose();
        }

        /// <summary>
        /// Every message box (a question to confirm) is answered Yes.
        /// </summary>
        private class YesAnswer : IMessageBox
        {
            public MessageBoxResult ShowDialog()
            {
                return MessageBoxResult.Yes;
            }
        }
    }
}
