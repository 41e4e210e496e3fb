/*
 * Represents one named, selectable option for the selector view models, raising PropertyChanged
 * only on a real change; MultiSelectedViewModel reacts to IsSelected.
 */
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
	public class ItemViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
	{
		private string _name;

		public string Name
		{
			get => _name;
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged(() => Name);
				}
			}
		}

		private bool _isSelected;

		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged(() => IsSelected);
				}
			}
		}

		public ItemViewModel(string name)
		{
			_name = name;
		}
	}
}
