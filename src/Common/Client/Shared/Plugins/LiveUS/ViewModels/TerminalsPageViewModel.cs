/*
 * Serves as the Live plugin's terminals page and its menu entry. A click opens the page, then asks
 * for a terminal refresh. The menu icon is loaded once and then cached.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    using System.Windows.Input;
    using Common;
    using Common.Commands;
    using Common.Utilities;
    using Managers;
    using Managers.Interfaces;
    using Managers.Interfaces.Page;
    using Alsaren.IUS.Common.Log;

    public class TerminalsPageViewModel : TerminalsBaseViewModel, ITerminalsPageViewModel
    {
        private byte[] _imageSource;
        private bool _isInitFinished = false;

        public ICommand ClickCommand { get; }

        /// <summary>
        /// The first read loads the icon bytes and stores them. Later reads return the same array.
        /// </summary>
        public byte[] ImageSource => this._imageSource ?? (this._imageSource = LoadImageHelper.LoadImageBytes("Live", false));
        
        public PluginType PluginType => PluginType.Live;

        public TerminalsPageViewModel()
        {
            this.ClickCommand = new RelayCommand(this.OnClickMenuItem);
        }

        /// <summary>
        /// The body is wrapped in try/catch because this is an async void handler. An exception
        /// escaping it would reach the synchronization context instead of a caller.
        /// </summary>
        private async void OnClickMenuItem()
        {
            try
            {
                var manager = AppManager.Instance.GetManager<IUIManager>();
                await manager.ShowPageAsync<ITerminalsPageViewModel>(this);

                // The refresh runs only after the page has been shown, so the terminal list is
                // reloaded for the visible page.
                this.OnExecuteRefreshTerminalsCommand(null);
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"Show Terminals page ex:{ex}");
            }
        }

        protected override void FinishUpdateTerminals()
        {
            // The base step runs first, then the flag records that a terminal update has finished.
            base.FinishUpdateTerminals();
            this._isInitFinished = true;
        }
    }
}
