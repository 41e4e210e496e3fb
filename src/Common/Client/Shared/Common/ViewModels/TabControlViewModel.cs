/*
 * Manages a set of tabs in a modal page and tracks which one is selected. Selecting a tab flags it
 * Active, clears the flag on the previous one, and moves a PropertyChanged subscription so only
 * the selected tab is watched; derived classes react through an overridable hook. Closing drops
 * that last subscription.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class TabControlViewModel : ModalPageViewModel
    {
        #region Properties

        public ObservableCollection<TabItemViewModel> TabItems { get; }

        private TabItemViewModel _selectedTabItem;
        public TabItemViewModel SelectedTabItem
        {
            get { return _selectedTabItem; }
            set
            {
                // Reassigning the current tab skips the swap, so the handler is never attached
                // twice.
                if (_selectedTabItem != value)
                {
                    if (_selectedTabItem != null)
                    {
                        _selectedTabItem.Active = false;
                        _selectedTabItem.PropertyChanged -= SelectedTabItemPropertyChanged;
                    }
                    _selectedTabItem = value;
                    if (_selectedTabItem != null)
                    {
                        _selectedTabItem.Active = true;
                        _selectedTabItem.PropertyChanged += SelectedTabItemPropertyChanged;
                    }
                }
                // Raised on every assignment, including an unchanged one.
                OnPropertyChanged(() => SelectedTabItem);
            }
        }

        #endregion Properties

        #region Constructors

        public TabControlViewModel()
        {
            TabItems = new ObservableCollection<TabItemViewModel>();
        }

        #endregion Constructors
        protected virtual void SelectedTabItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnClosedRequest()
        {
            base.OnClosedRequest();
            if (_selectedTabItem!=null)
            {
                // The closed tab keeps its Active flag; only the handler is removed.
                _selectedTabItem.PropertyChanged -= SelectedTabItemPropertyChanged;
            }
        }
    }
}
