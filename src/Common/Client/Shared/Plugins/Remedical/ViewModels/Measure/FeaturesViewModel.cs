using System.Collections.ObjectModel;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    /// <summary>
    /// The tools of the display page: measuring (MeasureViewModel), the comments on the image and
    /// whether the image is being evaluated (graded).
    /// </summary>
    public class FeaturesViewModel : ViewModel
    {
        private readonly PlayImageViewModel _playViewModel;
        private bool _isInEvaluate;

        public MeasureViewModel MeasureViewModel { get; }

        public ObservableCollection<string> CommentsViewModel { get; } = new ObservableCollection<string>();

        public bool IsInEvaluate
        {
            get { return _isInEvaluate; }
            set
            {
                if (_isInEvaluate != value)
                {
                    _isInEvaluate = value;
                    OnPropertyChanged(() => IsInEvaluate);
                }
            }
        }

        public FeaturesViewModel(PlayImageViewModel playViewModel)
        {
            _playViewModel = playViewModel;
            MeasureViewModel = new MeasureViewModel();
        }

        /// <summary>
        /// Removes every shape measured on the image.
        /// </summary>
        public void ClearMeasures()
        {
            AppManager.Instance.GetManager<IDrawManager>().UndoAll<IDrawingShape>();
        }

        protected override void DoDispose()
        {
            MeasureViewModel.DrawingViewModel.Dispose();
            MeasureViewModel.Dispose();
        }
    }
}
