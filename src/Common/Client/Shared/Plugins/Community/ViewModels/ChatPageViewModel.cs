/*
 * Page view model that owns the contacts and chat tabs and handles scanned QR codes. An account
 * code for someone other than the signed-in user fetches their details and opens a contact profile
 * page. A terminal code is first checked against the local terminal list, then sent to
 * AssignTerminalByUniqueIdAsync, and the result decides between a hint, a settings page or a
 * follow-up existence lookup that opens an add-terminal page. IsBusy is raised while remote calls
 * run, and DoDispose disposes both tabs.
 */
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    ///     会话页面
    /// </summary>
    public class ChatPageViewModel : ViewModel
    {
        /// <summary>
        /// Managers are resolved once from AppManager in the constructor and reused by every
        /// handler.
        /// </summary>
        private readonly IContactsManager _contactsManager;

        private readonly IUIManager _uiManager;

        private readonly IAccountManager _accountManager;

        #region data

        /// <summary>
        ///     是否正在忙
        /// </summary>
        private bool _isBusy;

        #endregion

        #region property

        /// <summary>
        /// 通讯录页面
        /// </summary>
        public virtual ContactsTabViewModel ContactsTab { get; }

        /// <summary>
        /// 会话页面
        /// </summary>
        public ChatTabViewModel ChatTab { get; }

        /// <summary>
        ///     是否正在忙
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Notifies only on an actual change, so repeated false assignments in the terminal
                // flow cause no extra events.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        ///     构造函数
        /// </summary>
        public ChatPageViewModel()
        {
            _contactsManager = AppManager.Instance.GetManager<IContactsManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            ContactsTab = new ContactsTabViewModel();
            ChatTab = new ChatTabViewModel();
        }

        /// <summary>
        ///     新增联系人
        /// </summary>
        public async void OnScanAccountQrcode(string accountId, string accountName)
        {
            // Scanning your own account code shows a hint and returns before IsBusy is raised.
            if (AppManager.Instance.GetManager<ILocalDataManager>().AccountId == accountId)
            {
                _uiManager.ShowHintMessage(nameof(Constants.HintMessage.TipYourSelf));
                return;
            }

            IsBusy = true;

            var userDetail = await _contactsManager.GetUserDetailAsync(accountId);
            if (userDetail != null)
            {
                // IsBusy stays true until the profile page has been shown, and the fetched details
                // are handed to the page.
                await _uiManager.ShowPageAsync<IContactProfilePageViewModel>(new ContactProfilePageViewModel(accountId, accountName, null, false, userDetail), addFirstInTop: true);
                IsBusy = false;
            }
            else
            {
                IsBusy = false;
                // A null result from the lookup is reported as a missing account.
                _uiManager.ShowHintMessage(nameof(Constants.HintMessage.AccountNotExist));
            }
        }

        /// <summary>
        ///     覆盖方法
        /// </summary>
        protected override void DoDispose()
        {
            //联系人页面
            ContactsTab.Dispose();
            //会话页面
            ChatTab.Dispose();
        }

        /// <summary>
        ///     新增终端
        /// </summary>
        public void OnScanTerminalQrCode(string terminalName)
        {
            // The scanned terminal name is passed on as the unique id used for assignment.
            AssignTerminalByUniqueId(terminalName);
        }

        /// <summary>
        ///     根据AssignUniqueId绑定
        /// </summary>
        private async void AssignTerminalByUniqueId(string uniqueId)
        {
            try
            {
                // Returning here still runs the finally block, which sets IsBusy to false.
                if (CheckAssignTerminal(uniqueId))
                {
                    _uiManager.ShowHintMessage(nameof(Constants.HintMessage.ExistInTerminalList));
                    return;
                }
                IsBusy = true;
                var result = await _accountManager.AssignTerminalByUniqueIdAsync(uniqueId);
                switch (result.Result)
                {
                    case Protocol.Infrastructures.AssignResult.Success:
                        _uiManager.ShowHintMessage(nameof(Constants.HintMessage.AssignTerminalSuccess));
                        // After a successful assignment the settings page opens only when the
                        // result has CanEditInfo set.
                        if (result.CanEditInfo)
                        {
                            await _uiManager.ShowPageAsync<ITerminalSettingPageViewModel>(new TerminalSettingPageViewModel(uniqueId));
                        }
                        break;
                    case Protocol.Infrastructures.AssignResult.TerminalNotExist:
                        // Awaited inside the try, so IsBusy stays true until the follow-up lookup
                        // and any page it opens are done.
                        await SearchTerminalIsExist(uniqueId);
                        break;
                    case Protocol.Infrastructures.AssignResult.Fail:
                        _uiManager.ShowHintMessage(nameof(Constants.HintMessage.AssignTerminalFail));
                        break;
                    case Protocol.Infrastructures.AssignResult.TerminalExist:
                        _uiManager.ShowHintMessage(nameof(Constants.HintMessage.ExistInTerminalList));
                        break;
                    // Any other result value, including ones not listed here, is shown as a
                    // request timeout.
                    default:
                        _uiManager.ShowHintMessage(nameof(Constants.HintMessage.RequestTimeOut));
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"Create terminal Failed, ex:{ex}");
            }
            finally
            {
                // Runs after every outcome, including logged exceptions, so the busy indicator is
                // always cleared.
                IsBusy = false;
            }
        }

        /// <summary>
        /// 检查是否已经添加该设备了
        /// </summary>
        private bool CheckAssignTerminal(string terminalName)
        {
            // The match ignores case, so "Term-01" matches a stored "term-01"; a null Terminals
            // list gives null and the method returns false, and an exception here is caught by the
            // caller's try.
            var terminal = (_accountManager.Terminals)?.ToList().Find(x =>
            {
                return x.Name.ToLower() == terminalName.ToLower();
            });
            if (terminal != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Runs only after the assignment call reports TerminalNotExist; the two add-terminal pages
        /// differ only in the third constructor argument, true when the name exists and false when
        /// it does not.
        /// </summary>
        private async Task SearchTerminalIsExist(string terminalName)
        {
            try
            {
                // Exceptions from this lookup are logged and shown to the user as nothing.
                var result = await _accountManager.IsTerminalExistingAsync(terminalName);
                switch (result)
                {
                    case CheckResult.Exist://没有绑定，但用户名已存在
                        await _uiManager.ShowPageAsync<IAddNewTerminalViewModel>(new AddNewTerminalViewModel(terminalName, true, true) { UseOldAssignTerminalSulotion = true }, addFirstInTop: false);
                        break;
                    case CheckResult.NotExist://没有绑定，用户名也不存在
                        await _uiManager.ShowPageAsync<IAddNewTerminalViewModel>(new AddNewTerminalViewModel(terminalName, true, false) { UseOldAssignTerminalSulotion = true }, addFirstInTop: false);
                        break;
                    default:
                        _uiManager.ShowHintMessage(nameof(Constants.HintMessage.RequestTimeOut));
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"Create terminal Failed, ex:{ex}");
            }
        }

        #endregion
    }
}
