/*
 * Edits a multiple-choice element by creating one ItemViewModel for each item string. The
 * constructor marks items selected from a StringListElementValue and then subscribes to every
 * item. After that, each IsSelected change rebuilds SelectedValues as names joined by semicolons.
 * The same change also writes the selected names to the element value as TextElementValue entries.
 * DoDispose removes the item subscriptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
	public class MultiSelectedViewModel : AbstractTextViewModel<MultiSelected>, ISelectorViewModel
	{
		#region Fields

		private readonly IElementValue _elementValue;
		private string _selectedValues;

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

        /// <summary>
        /// Raises the notification without changing the text, so views re-read SelectedValues.
        /// </summary>
        public void UpdateText()
        {
            OnPropertyChanged(() => SelectedValues);
        }

        public List<string> Items
		{
			get => Element.Items;
			set
			{
				// Compared by reference: a new list counts as a change even with the same
				// contents, while editing the current list in place does not.
				if (!ReferenceEquals(Element.Items, value))
				{
					IsChanged = true;
					Element.Items = value;
					OnPropertyChanged(() => Items);
				}
			}
		}

		public IEnumerable<ItemViewModel> ItemViewModels { get; private set; }

		public string SelectedValues
		{
			get => _selectedValues;
			// No equality check, so every assignment notifies.
			private set
			{
				_selectedValues = value;
				OnPropertyChanged(() => SelectedValues);
			}
		}

		#endregion

		#region Construction

		public MultiSelectedViewModel(MultiSelected element, IElementValue elementValue = null)
			: base(element)
		{
			IsElementTagRequired = true;
			_elementValue = elementValue;
			// Built once from element.Items, which must be non-null.
			ItemViewModels = element.Items.Select(i => new ItemViewModel(i)).ToList();

			// Only this value type preselects items; with any other element value, everything
			// starts unselected.
			if (elementValue is StringListElementValue value)
			{
				// Copied first because RemoveValue may change the collection being looped over.
				var oldValue = value.Value.ToList();

				foreach (var selectedValue in oldValue)
				{
					var item = ItemViewModels.FirstOrDefault(i => i.Name == selectedValue.Value);
					if (item == null)
					{
						// Stored values with no matching item are dropped; for example, stored A
						// and X with items A and B leaves only A.
						value.RemoveValue(selectedValue);
						continue;
					}

					// Set before the handlers are attached below, so construction triggers no
					// SetValue.
					item.IsSelected = true;
				}

				// Follows item order rather than stored order; selected A and C give "A;C".
				_selectedValues = string.Join(";", ItemViewModels.Where(i => i.IsSelected).Select(i => i.Name));
			}

			foreach (var itemViewModel in ItemViewModels)
			{
				itemViewModel.PropertyChanged += OnItemViewModelPropertyChanged;
			}
		}
		
		private void OnItemViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only selection changes matter here; other item properties are ignored.
			if (e.PropertyName == "IsSelected")
			{
				var selected = ItemViewModels.Where(o => o.IsSelected).Select(o => o.Name).ToList();
				SelectedValues = string.Join(";", selected);
				if (_elementValue != null)
				{
					// The names are wrapped lazily and passed as an unevaluated sequence.
					var values = selected.Select(v => new TextElementValue(v));
					_elementValue.SetValue(values);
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
			// A tag plus at least one item is required.
			return (Tag != null || MeasureTag != null)
				&& Items != null
				&& Items.Any();
		}

		#endregion

		#region Overrides

		protected override void DoDispose()
		{
			base.DoDispose();
			foreach (var itemViewModel in ItemViewModels)
			{
				itemViewModel.PropertyChanged -= OnItemViewModelPropertyChanged;
			}
		}
		#endregion



	}
}
