/*
 * Opens the chat page for a given table, first checking whether the chat page view model already
 * shows it or can be reused. Personal computer and mobile logins are handled differently. On a
 * computer, a visible page for the same table is left alone, and a page whose CanLeave returns
 * false blocks the switch. On mobile, an open chat page is switched to the new table in place. Any
 * case that does not return early builds a new chat page view model and shows it through the main
 * dispatcher.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities
{
    internal class ChatTablePageCreator
    {
        public static async Task ShowChatTablePage(LocalChatTable chatTable)
        {
            var pm = AppManager.Instance.GetManager<IPlatformManager>();
            var uiManager = AppManager.Instance.GetManager<IUIManager>();

            // The as cast yields null when the registered view model is another implementation,
            // which skips every check and goes straight to showing a new page.
            var chatTablePageViewModel =
                uiManager.GetPageViewModel<IChatTablePageViewModel>() as ChatTablePageViewModel;
            if (chatTablePageViewModel != null)
            {
                if (chatTablePageViewModel.IsVisible && chatTablePageViewModel.LocalChatTable.Id == chatTable.Id)
                {
                    if (pm.LoginSource == LoginSource.PersonalComputer)
                    {
                        return;
                    }

                    if (uiManager.CurrentPage.ViewModel.GetType() == chatTablePageViewModel.GetType())
                    {
                        return;
                    }
                }
                else
                {
                    if (pm.LoginSource == LoginSource.PersonalComputer && !chatTablePageViewModel.CanLeave())
                    {
                        return;
                    }

                    if (pm.LoginSource == LoginSource.MobileDevice &&
                        uiManager.CurrentPage.ViewModel.GetType() == chatTablePageViewModel.GetType())
                    {
                        chatTablePageViewModel.ChangeChatTable(chatTable);
                        return;
                    }
                }
            }

            pm.MainDispatcher.Invoke(async () =>
            {
                await uiManager.ShowPageAsync<IChatTablePageViewModel>(
                    new ChatTablePageViewModel(chatTable, false), true, true, null);
            });
        }
    }
}
