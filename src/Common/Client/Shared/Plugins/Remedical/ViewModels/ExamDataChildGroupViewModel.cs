using System.Collections.ObjectModel;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// The carotid images of one scan type (Description holds its name) inside an exam data group.
    /// </summary>
    public class ExamDataChildGroupViewModel : ViewModel
    {
        private bool _isSelected;

        public ObservableCollection<ExamDataViewModel> ExamDatas { get; } = new ObservableCollection<ExamDataViewModel>();

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }
    }
}
