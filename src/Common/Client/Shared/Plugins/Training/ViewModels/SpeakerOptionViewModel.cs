using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// The speaker of the course, one of the devices the platform put in the parameter's Source.
    /// </summary>
    public class SpeakerOptionViewModel : EnumStringOptionViewModel
    {
        public SpeakerOptionViewModel(EnumStringParameter parameter)
            : base(parameter)
        {
        }
    }
}
