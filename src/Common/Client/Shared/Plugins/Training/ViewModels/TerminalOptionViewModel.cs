/*
 * Drives the live preview for a terminal setting. EnablePreview refreshes the account's terminal
 * list and then switches the previewer on. Finished reports to the training manager's teacher live
 * session that configuration is done. Both methods run their work off the calling thread and keep
 * IsBusy true until it ends. Any exception is logged rather than allowed to escape.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using miviVel.Common.Client.Shared.Managers;
    using miviVel.Common.Client.Shared.Managers.Interfaces;
    using miviVel.Common.Client.Shared.Managers.Interfaces.Page;
    using miviVel.Common.Client.Shared.Managers.Training;
    using miviVel.Common.Client.Shared.Plugins.Training;
    using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Training;

    public class TerminalOptionViewModel : BaseLivePreviewOptionViewModel
    {
        public TerminalOptionViewModel(StringParameter parameter, TerminalLivePreviewer terminalLivePreviewer) : base(parameter, terminalLivePreviewer)
        {
            Description = "ChangeTerminalDescription";
        }

        /// <summary>
        /// This is async void, so callers cannot await it or catch its errors; they are logged here
        /// instead.
        /// </summary>
        public override async void EnablePreview()
        {
            try
            {
                IsBusy = true;
                // When ChangeCommand is disabled, nothing is refreshed and the previewer stays
                // inactive, but IsBusy still switches on and off.
                if (ChangeCommand.IsEnabled)
                {
                    var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                    // This is awaited first, so the previewer only becomes active after the
                    // terminal refresh has completed without throwing.
                    await accountManager.RefreshTerminalsAsync(string.Empty, false);

                    await Task.Run((() =>
                    {
                        _videoPreviewer.IsActive = true;
                    }));
                }
            }
            catch (Exception ex)
            {
                Alsaren.IUS.Common.Log.Logger.WriteLineError($"{GetType()} EnablePreview ex: {ex}");
            }
            finally
            {
                // IsBusy is cleared on success, on failure and when the branch is skipped.
                this.IsBusy = false;
            }
        }

        public async void Finished()
        {
            try
            {
                IsBusy = true;
                await Task.Run((() =>
                {
                    var trainingManger = AppManager.Instance.GetManager<ITrainingManager>();
                    trainingManger.TeacherLive.ConfigFinished();
                }));
            }
            catch (Exception ex)
            {
                Alsaren.IUS.Common.Log.Logger.WriteLineError($"{GetType()} DisablePreview ex: {ex}");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }
}
