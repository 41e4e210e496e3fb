/*
 * Shows hints and message boxes through creators that the platform registers, and records which
 * page view models are shown. ShowPageAsync keeps the latest view model per type in one dictionary
 * and appends a ShownPage to an ordered list. For pages derived from BasePageViewModel, it removes
 * that entry when ClosedRequest fires. CurrentPage, CurrentMainContentPage and GetCachedPage read
 * these two collections under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// Shows hints and message boxes through the creators the platform registers. Without a
    /// creator, or when the creator makes no box, the text is only logged and a box counts as
    /// answered with No.
    /// </summary>
    public class UIManager : ClientManager, IUIManager
    {
        /// <summary>
        /// Each Register call replaces the creator set earlier; until one is set, boxes are only
        /// logged.
        /// </summary>
        private Func<string, string, MessageBoxButtonEnum, IPage, string, string, IMessageBox> _messageBoxCreator;
        private Func<IHintMessageIndicator> _hintMessageIndicatorCreator;
        private readonly object _pagesLocker = new object();
        /// <summary>
        /// One view model per type; showing a second one of the same type replaces the entry.
        /// </summary>
        private readonly Dictionary<Type, IPageViewModel> _pages = new Dictionary<Type, IPageViewModel>();
        /// <summary>
        /// Kept in show order, so the last entry is the page shown most recently.
        /// </summary>
        private readonly List<ShownPage> _shownPages = new List<ShownPage>();

        public IPage CurrentPage
        {
            get
            {
                lock (_pagesLocker)
                {
                    // The latest page of any kind, modal or modeless.
                    return _shownPages.LastOrDefault();
                }
            }
        }

        public IPage CurrentMainContentPage
        {
            get
            {
                lock (_pagesLocker)
                {
                    // Modal pages are skipped, so this is the latest modeless page, or null if
                    // there is none.
                    return _shownPages.LastOrDefault(p => p.IsModeless);
                }
            }
        }

        public void RegisterMessageBoxCreator(Func<string, string, MessageBoxButtonEnum, IPage, string, string, IMessageBox> messageBoxCreator)
        {
            _messageBoxCreator = messageBoxCreator;
        }

        public void RegisterHintMessageIndicatorCreator(Func<IHintMessageIndicator> hintMessageIndicatorCreator)
        {
            _hintMessageIndicatorCreator = hintMessageIndicatorCreator;
        }

        public void ShowHintMessage(string message)
        {
            // A creator that returns null is handled the same way as a missing creator.
            var indicator = _hintMessageIndicatorCreator?.Invoke();
            if (indicator == null)
            {
                Logger.WriteLineWarn($"No hint indicator to show: {message}");
                return;
            }
            indicator.Show(message);
        }

        public MessageBoxResult ShowMessageBox(string title, string message, MessageBoxButtonEnum messageBoxButtonEnum = MessageBoxButtonEnum.Ok, IPage owner = null, string negativeText = "", string positiveText = "")
        {
            var messageBox = _messageBoxCreator?.Invoke(title, message, messageBoxButtonEnum, owner, negativeText, positiveText);
            if (messageBox == null)
            {
                Logger.WriteLineWarn($"No message box to show: {title} - {message}");
                // No is returned when no box can be shown, so callers never read a missing answer
                // as Yes or Ok.
                return MessageBoxResult.No;
            }
            return messageBox.ShowDialog();
        }

        public async Task ShowPageAsync<T>(T pageViewModel, bool isModeless = true, bool isTopmost = false, Type ownerPageType = null, bool needHold = false, bool addFirstInTop = true) where T : IPageViewModel
        {
            Logger.WriteLineInfo($"ShowPage {typeof(T).Name}");
            var shownPage = new ShownPage(pageViewModel, isModeless);
            lock (_pagesLocker)
            {
                _pages[typeof(T)] = pageViewModel;
                _shownPages.Add(shownPage);
            }
            // A view model that is not a BasePageViewModel returns at once and its entries are
            // left in place, since no close is watched for it.
            if (!(pageViewModel is BasePageViewModel page))
            {
                return;
            }
            // Continuations run asynchronously, so the awaiting caller does not resume inside the
            // ClosedRequest handler.
            var closed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler onClosed = null;
            onClosed = (sender, e) =>
            {
                // The handler unsubscribes first so it runs only once per shown page.
                page.ClosedRequest -= onClosed;
                lock (_pagesLocker)
                {
                    _shownPages.Remove(shownPage);
                }
                if (!needHold)
                {
                    lock (_pagesLocker)
                    {
                        // The entry is removed only if it is still this instance, so a newer page
                        // of the same type shown later stays registered.
                        if (_pages.TryGetValue(typeof(T), out var shown) && ReferenceEquals(shown, page))
                        {
                            _pages.Remove(typeof(T));
                        }
                    }
                }
                closed.TrySetResult(true);
            };
            page.ClosedRequest += onClosed;
            // The call waits only for a modal, non-topmost page: with isModeless and isTopmost
            // both false, it returns when the page closes.
            if (!isModeless && !isTopmost)
            {
                await closed.Task;
            }
        }

        public T GetPageViewModel<T>() where T : IPageViewModel
        {
            lock (_pagesLocker)
            {
                // Returns default(T), null for reference types, when no view model of that type is
                // kept.
                return _pages.TryGetValue(typeof(T), out var page) ? (T)page : default(T);
            }
        }

        /// <summary>
        /// The shown page of the view model kept under that type.
        /// </summary>
        public IPage GetCachedPage(Type pageViewModelType)
        {
            lock (_pagesLocker)
            {
                // Gives null if no view model is kept for the type, or if the kept one is no
                // longer in the shown list.
                return _pages.TryGetValue(pageViewModelType, out var viewModel) ? _shownPages.LastOrDefault(p => ReferenceEquals(p.ViewModel, viewModel)) : null;
            }
        }

        public Task<MessageBoxResult> ShowMessageBoxAsync(string title, string message, MessageBoxButtonEnum messageBoxButtonEnum = MessageBoxButtonEnum.Ok, IPage owner = null, string negativeText = "", string positiveText = "")
        {
            // The box is shown synchronously on the caller's thread and the result is wrapped in a
            // completed task.
            return Task.FromResult(ShowMessageBox(title, message, messageBoxButtonEnum, owner, negativeText, positiveText));
        }
    }
}
