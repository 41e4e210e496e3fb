using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Shows hints and message boxes through the creators the platform registers.
    /// </summary>
    public interface IUIManager : IClientManager
    {
        void RegisterMessageBoxCreator(Func<string, string, MessageBoxButtonEnum, IPage, string, string, IMessageBox> messageBoxCreator);

        void RegisterHintMessageIndicatorCreator(Func<IHintMessageIndicator> hintMessageIndicatorCreator);

        void ShowHintMessage(string message);

        MessageBoxResult ShowMessageBox(string title, string message, MessageBoxButtonEnum messageBoxButtonEnum = MessageBoxButtonEnum.Ok, IPage owner = null, string negativeText = "", string positiveText = "");

        Task<MessageBoxResult> ShowMessageBoxAsync(string title, string message, MessageBoxButtonEnum messageBoxButtonEnum = MessageBoxButtonEnum.Ok, IPage owner = null, string negativeText = "", string positiveText = "");

        /// <summary>
        /// Opens the page of the view model: a modeless one fills the main window's content, any
        /// other shows over it. The task of a page that is neither modeless nor topmost ends when
        /// the page closes (the login page's: the main page then loads the account's data); any
        /// other's once the page is open (the live page's: it then plays its terminal). A held
        /// page (needHold) stays known to GetPageViewModel after it closes.
        /// </summary>
        Task ShowPageAsync<T>(T pageViewModel, bool isModeless = true, bool isTopmost = false, Type ownerPageType = null, bool needHold = false, bool addFirstInTop = true) where T : IPageViewModel;

        /// <summary>
        /// The open or held page view model shown as T, or null.
        /// </summary>
        T GetPageViewModel<T>() where T : IPageViewModel;

        /// <summary>
        /// The platform page showing the view model kept under that type, as the owner of a
        /// message box, or null.
        /// </summary>
        IPage GetCachedPage(Type pageViewModelType);

        /// <summary>
        /// The page shown last and still open; null when none is.
        /// </summary>
        IPage CurrentPage { get; }

        /// <summary>
        /// The modeless page shown last and still open, which fills the main window's content.
        /// </summary>
        IPage CurrentMainContentPage { get; }
    }
}
