/*
 * Edits a single-choice element by building one ItemViewModel for each item string and writing the
 * selected name into an optional element value. For the PatientGender tag, item names from the two
 * gender lists are stored as Male or Female, unless the current language is Chinese. When loading,
 * a stored Male or Female is mapped back to the first matching item. Replacing Items rebuilds
 * ItemViewModels and keeps the selection when an item with the same name still exists.
 */
using Alsaren.IUS.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
	public class SingleSelectedViewModel : AbstractTextViewModel<ISingleSelected>, ISelectorViewModel
	{
		#region Fields

		private readonly IElementValue _elementValue;
		private ItemViewModel _selectedItemViewModel;
		/// <summary>
		/// Item names counted as one gender or the other when the tag is PatientGender.
		/// </summary>
		private readonly IEnumerable<string> _maleList = new List<string> { "男", "雄", "公", "雄性" };
		private readonly IEnumerable<string> _femaleList = new List<string> { "女", "雌", "母", "雌性" };

		/// <summary>
		/// The language-neutral values stored for gender selections.
		/// </summary>
		private const string Female = "Female";
		private const string Male = "Male";

		#endregion

		#region Properties

		public bool IsReadOnly
		{
			get => Element.IsReadOnly;

			set
			{
				if (Element.IsReadOnly != value)
				{
					IsChanged = true;
					Element.IsReadOnly = value;
					OnPropertyChanged(() => IsReadOnly);
				}
			}
		}

		public SelectorDisplayStyle DisplayStyle
		{
			get => Element.DisplayStyle;

			set
			{
				if (Element.DisplayStyle != value)
				{
					IsChanged = true;
					Element.DisplayStyle = value;
					OnPropertyChanged(() => DisplayStyle);
				}
			}
		}

		public List<string> Items
		{
			get => Element.Items;

			set
			{
				if (!ReferenceEquals(Element.Items, value))
				{
					IsChanged = true;
					Element.Items = value;
					// A null list yields no item view models.
					ItemViewModels = (value ?? new List<string>()).Select(i => new ItemViewModel(i)).ToList();
					// The selection moves to the new instance with the same name, or becomes null;
					// the element value is not rewritten here.
					_selectedItemViewModel = _selectedItemViewModel == null
						? null
						: ItemViewModels.FirstOrDefault(i => i.Name == _selectedItemViewModel.Name);
					OnPropertyChanged(() => Items);
					OnPropertyChanged(() => ItemViewModels);
					OnPropertyChanged(() => SelectedItemViewModel);
				}
			}
		}

		public IEnumerable<ItemViewModel> ItemViewModels { get; private set; }

		public ItemViewModel SelectedItemViewModel
		{
			get => _selectedItemViewModel;

			set
			{
				// Compared by reference, so a different instance with the same name still counts
				// as a change and is written again.
				if (!ReferenceEquals(_selectedItemViewModel, value))
				{
					_selectedItemViewModel = value;
					if (ElementTag.PatientGender.Equals(Tag) && _selectedItemViewModel != null)
					{
						var genderValue = TranslateGenderValue(_selectedItemViewModel.Name);
						_elementValue?.SetValue(genderValue);
					}
					else if (_selectedItemViewModel != null)
					{
						_elementValue?.SetValue(_selectedItemViewModel.Name);
					}
					else
					{
						// Clearing the selection stores an empty string.
						_elementValue?.SetValue(string.Empty);
					}
					OnPropertyChanged(() => SelectedItemViewModel);
				}
			}
		}

		#endregion

		#region Construction

		public SingleSelectedViewModel(ISingleSelected element, IElementValue elementValue = null)
			: base(element)
		{
			IsElementTagRequired = true;
			_elementValue = elementValue;
			// element.Items must be non-null here.
			ItemViewModels = element.Items.Select(i => new ItemViewModel(i)).ToList();

			var value = elementValue?.GetValue();

			if (value != null)
			{
				if (ElementTag.PatientGender.Equals(Tag))
				{
					// A stored Male or Female becomes the matching item text before it is looked
					// up.
					value = TranslateGenderValueToSelecteItem(value.ToString());
				}
				// The stored value is compared with the item strings as an object, so only an
				// equal string selects an item; the field is set directly, so nothing is written
				// back.
				if (Items.Contains(value))
				{
					_selectedItemViewModel = ItemViewModels.FirstOrDefault(i => i.Name == value?.ToString());
				}
			}
		}

		#endregion

		#region IInputElementViewModel implementation

		public IElementValue GetElementValue()
		{
			return _elementValue;
		}

		public bool RequiredSettingFinished()
		{
			if ((Tag != null || MeasureTag != null)
				&& Items != null)
			{
				// At least one item is needed once a tag is set.
				return Items.Any();
			}

			return false;
		}

		#endregion

		#region Private methods

		private string TranslateGenderValue(string value)
		{
			// When the language is "Chinese", item text is stored unchanged; otherwise a name in
			// the male list is stored as Male.
			if (_maleList.Contains(value) && TranslateHelper.CurrentLanguage != "Chinese")
			{
				return Male;
			}

			if (_femaleList.Contains(value) && TranslateHelper.CurrentLanguage != "Chinese")
			{
				return Female;
			}

			return value;
		}

		private string TranslateGenderValueToSelecteItem(string value)
		{
			// If no item appears in the matching list, the value is returned unchanged and usually
			// selects nothing.
			if (value == Male)
			{
				var male = Items.FirstOrDefault(i => _maleList.Contains(i));

				if (!string.IsNullOrEmpty(male))
				{
					return male;
				}
			}

			if (value == Female)
			{
				var female = Items.FirstOrDefault(i => _femaleList.Contains(i));

				if (!string.IsNullOrEmpty(female))
				{
					return female;
				}
			}

			return value;
		}
		#endregion

	}
}
