/*
 * Specializes the live preview option view model for a camera previewer, adding no members of its
 * own.
 */
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public class CameraOptionViewModel : BaseLivePreviewOptionViewModel
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public CameraOptionViewModel(StringParameter parameter, CameraPreviewer cameraPreviewer)
            : base(parameter, cameraPreviewer)
        {
        }
    }
}
