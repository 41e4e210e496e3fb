/*
 * Backs a search bar: the text is bindable with change notification, the search command runs the
 * caller's action, and the clear command empties the text.
 */
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class PrimarySearchBarViewModel : ViewModel
    {
        #region Properties

        private string _searchBarText;

        public string SearchBarText
        {
            get { return _searchBarText; }
            set
            {
                if (_searchBarText != value)
                {
                    _searchBarText = value;
                    OnPropertyChanged(nameof(SearchBarText));
                }
            }
        }

        #endregion

        #region ICommands

        public ICommand SearchCommand { get; }

        public ICommand ClearCommand { get; }

        #endregion

        #region Constructors

        public PrimarySearchBarViewModel(System.Action tempAction)
        {
            // The action takes no arguments, so it has to read SearchBarText itself.
            SearchCommand = new RelayCommand(tempAction);
            // Clearing goes through the setter, so bound views are notified; if the text is
            // already empty nothing fires.
            ClearCommand = new RelayCommand(() => { SearchBarText = string.Empty; });
        }

        #endregion
    }
}
