using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    /// <summary>
    /// One tab of a TabControlViewModel: Active while it is the selected tab, IsBusy while it
    /// loads.
    /// </summary>
    public class TabItemViewModel : ViewModel
    {
        private bool _active;
        private bool _isBusy;

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    OnActiveChanged();
                    OnPropertyChanged();
                }
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public TabItemViewModel(string actionDescription)
        {
        }

        /// <summary>
        /// Runs after Active has changed.
        /// </summary>
        protected virtual void OnActiveChanged()
        {
        }
    }
}
