/*
 * Runs a supplied action in the background as soon as the dialog model is built, marking it busy
 * meanwhile and requesting close once the action finishes.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    internal class ModalActionViewModel : BasePageViewModel, IModalActionViewModel
    {
        #region Fields

        private readonly Action _action;

        #endregion

        #region Constructors

        public ModalActionViewModel(Action action, string descpription = null)
        {
            _action = action;

            // Without a non-empty text, Description keeps whatever the base class set.
            if (!string.IsNullOrEmpty(descpription))
            {
                Description = TranslateHelper.Translate(descpription);
            }

            // The constructor returns before the action completes, since the call is not awaited.
            OnLoadedAsync();
        }

        #endregion

        #region Commands

        private async void OnLoadedAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception)
            {
                // The dialog stays open and busy when the action fails.
            }
        }

        #endregion

        #region Private Methods

        private async Task DoActionAsync()
        {
            IsBusy = true;
            // The action runs on a thread-pool thread; an exception it throws surfaces here and
            // skips the two steps below.
            await Task.Run(() => { _action(); });
            IsBusy = false;
            OnClosedRequest();
        }

        #endregion
    }
}
