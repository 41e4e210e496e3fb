using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Carotid3D
{
    /// <summary>
    /// The 3D mark of a carotid image: Open3DCommand is shown for images scanned for a 3D model,
    /// ConvertStatus tells whether the model's files are stored.
    /// </summary>
    public class Carotid3DIconViewModel : ViewModel
    {
        private readonly ExamData _examData;

        public ButtonCommand Open3DCommand { get; }

        public Carotid3DConvertStates ConvertStatus
        {
            get
            {
                var tokens = _examData.CarotidInfo?.Carotid3DTokens;
                return tokens != null && !string.IsNullOrEmpty(tokens.SurfaceFileToken) && !string.IsNullOrEmpty(tokens.MdlFileToken)
                    ? Carotid3DConvertStates.Converted
                    : Carotid3DConvertStates.NotConverted;
            }
        }

        public Carotid3DIconViewModel(ExamData examData)
        {
            _examData = examData;
            Open3DCommand = new ButtonCommand(OnOpen3D, "Open3D")
            {
                IsVisible = examData.CarotidInfo?.Carotid3DTokens != null
            };
        }

        /// <summary>
        /// No platform of this client shows 3D models, so opening one is only logged.
        /// </summary>
        private void OnOpen3D(object o)
        {
            Logger.WriteLineInfo($"Open 3D model of {_examData.Id}: {ConvertStatus}");
        }
    }
}
