/*
 * Pairs a version name and its VersionType with a check state the view can bind to. Only the check
 * can change after construction, and it raises PropertyChanged.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    /// <summary>
    /// A version a patch can be limited to, checked when the patch applies to it.
    /// </summary>
    public class VersionItemViewModel : ViewModel
    {
        private bool _isChecked;

        public string VersionName { get; }

        public VersionType ItemType { get; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(() => IsChecked);
                }
            }
        }

        public VersionItemViewModel(string versionName, bool isChecked, VersionType itemType)
        {
            VersionName = versionName;
            // Set on the field, not the property, so the starting state raises no PropertyChanged.
            _isChecked = isChecked;
            ItemType = itemType;
        }
    }
}
