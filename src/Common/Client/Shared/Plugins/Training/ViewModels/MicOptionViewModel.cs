using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// The microphone of the course, one of the devices the platform put in the parameter's Source.
    /// </summary>
    public class MicOptionViewModel : EnumStringOptionViewModel
    {
        public MicOptionViewModel(EnumStringParameter parameter)
            : base(parameter)
        {
        }
    }
}
