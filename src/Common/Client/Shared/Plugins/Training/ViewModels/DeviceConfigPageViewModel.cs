/*
 * Modal page that wraps a DeviceSettingViewModel; on submit it first saves that setting and only
 * then runs the base submit.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Page of one group of the course's device settings; submitting saves them.
    /// </summary>
    public class DeviceConfigPageViewModel : ModalPageViewModel, IDeviceConfigPageViewModel
    {
        public DeviceSettingViewModel SettingViewModel { get; }

        public DeviceConfigPageViewModel(DeviceSettingViewModel settingViewModel)
        {
            SettingViewModel = settingViewModel;
        }

        protected override void OnExecuteSubmitCommand(object o)
        {
            // Saving comes before the base call, so the settings are stored before the page's own
            // submit handling runs.
            SettingViewModel.SaveSetting();
            base.OnExecuteSubmitCommand(o);
        }
    }
}
