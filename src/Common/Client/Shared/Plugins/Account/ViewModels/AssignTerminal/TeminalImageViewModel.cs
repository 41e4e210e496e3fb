using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal
{
    /// <summary>
    /// The cover picture chosen for a new terminal: a picked picture (ImageData) or a recommended
    /// poster (RecommendedPosterName); CoverChanged once either is chosen.
    /// </summary>
    public class TeminalImageViewModel : ViewModel
    {
        private byte[] _imageData;
        private string _recommendedPosterName;

        public bool CoverChanged { get; private set; }

        public byte[] ImageData
        {
            get { return _imageData; }
            set
            {
                _imageData = value;
                CoverChanged = true;
                OnPropertyChanged(() => ImageData);
            }
        }

        public string RecommendedPosterName
        {
            get { return _recommendedPosterName; }
            set
            {
                _recommendedPosterName = value;
                CoverChanged = true;
                OnPropertyChanged(() => RecommendedPosterName);
            }
        }
    }
}
