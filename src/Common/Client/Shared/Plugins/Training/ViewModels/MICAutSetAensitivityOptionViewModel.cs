using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// Whether the microphone's sensitivity is set automatically.
    /// </summary>
    public class MICAutSetAensitivityOptionViewModel : DeviceBoolOptionViewModel
    {
        public MICAutSetAensitivityOptionViewModel(BoolParameter parameter)
            : base(parameter)
        {
        }
    }
}
