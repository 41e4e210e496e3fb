/*
 * Previews an image file chosen from the gallery and, on confirm, asks the account manager to make
 * it the account avatar. The preview loads when the page is built. Confirming shows a success or
 * failure hint and then closes the page either way.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    internal class PreviewAvatarPageViewModel : AvatarPageBaseViewModel, IPreviewAvatarPageViewModel
    {
        #region Fields
        private readonly string _filePath;
        #endregion

        #region Properties
        public System.Windows.Input.ICommand ConfirmCommand { get; }
        #endregion

        #region constructor
        public PreviewAvatarPageViewModel(string filePath)
        {
            this._filePath = filePath;
            ConfirmCommand = new RelayCommand(OnConfirm);
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            Avatar = platformManager.ImageHelper.LoadGalleryImage(filePath);
        }
        #endregion


        private async void OnConfirm()
        {
            IsBusy = true;
            // The file path, not the loaded preview bytes, is what is sent.
            var isSuccess = await AccountManager.ChangeAccountAvatarAsync(_filePath);
            UiManager.ShowHintMessage(isSuccess ? "ModifyAvatarSuccess" : "ModifyAvatarFail");
            IsBusy = false;
            OnClosedRequest();
        }
    }
}
