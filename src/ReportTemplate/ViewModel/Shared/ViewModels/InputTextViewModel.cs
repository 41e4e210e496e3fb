/*
 * Edits a text input element whose text is kept in step with an optional IElementValue in both
 * directions. Setting Value pushes the text into the element value, and ValueChanged pulls the
 * text back through the same setter. The inequality check in the setter ends that round trip once
 * both sides hold the same string.
 */
using System;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
	public class InputTextViewModel : AbstractTextViewModel<IInputText>, IInputElementViewModel
	{
		#region Fields

		private readonly IElementValue _elementValue;
		private string _value;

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

		public string Value
		{
			get => _value;
			set
			{
				if (_value != value)
				{
					IsChanged = true;
					_value = value;
					_elementValue?.SetValue(_value);
					OnPropertyChanged(() => Value);
				}
			}
		}

		#endregion

		#region Construction

		public InputTextViewModel(IInputText element, IElementValue elementValue = null)
			: base(element)
		{
			_elementValue = elementValue;
			IsElementTagRequired = true;

			if (_elementValue != null)
			{
				// A null value becomes an empty string, and any other value is shown through
				// ToString.
				_value = _elementValue.GetValue() == null ? string.Empty : _elementValue.GetValue().ToString();
				_elementValue.ValueChanged += OnValueChanged;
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
			// Besides a tag, a positive LineWidth is also required.
			return (Tag != null || MeasureTag != null) && LineWidth > 0;
		}

		protected override void OnElementTagChanged()
		{
			base.OnElementTagChanged();

			// Diagnostic-entry tags switch text wrapping on automatically.
			if (Tag != null && Tag.ElementTagType == ElementTagType.DiagnosticEntry)
			{
				TextWrap = true;
			}
		}

		#endregion

		#region Private methods

		protected override void DoDispose()
		{
			base.DoDispose();

			if (_elementValue != null)
			{
				_elementValue.ValueChanged -= OnValueChanged;
			}
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			// Through the setter, so the value is written back only if the text actually differs.
			Value = _elementValue.GetValue() == null ? string.Empty : _elementValue.GetValue().ToString();
		}

		#endregion
	}
}
