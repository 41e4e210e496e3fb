/*
 * Lets an image input element be edited, holding the image bytes that come from an optional
 * FileImageValue. Comment, HasBorder and TransparentBackground write through to the element, while
 * Source lives only in this view model. Each setter sets IsChanged and raises PropertyChanged, but
 * only when the value differs. The constructor takes the first bytes and subscribes to
 * ValueChanged, which refreshes Source through its setter; DoDispose removes that subscription.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;
using System;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    // ReSharper disable once RedundantExtendsListEntry
    public class InputImageViewModel : ImageViewModel<InputImage>, IInputElementViewModel
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private readonly FileImageValue _elementValue;
        /// <summary>
        /// Kept here rather than on Element; it is filled from the element value's ImageBuffer and
        /// replaced whenever that value changes.
        /// </summary>
        private byte[] _source;

        #endregion

        #region Properties

        public string Comment
        {
            get => Element.Comment;
            set
            {
                if (Element.Comment != value)
                {
                    IsChanged = true;
                    Element.Comment = value;
                    OnPropertyChanged(() => Comment);
                }
            }
        }

        public byte[] Source
        {
            get => _source;
            set
            {
                // The arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
                if (_source != value)
                {
                    IsChanged = true;
                    _source = value;
                    OnPropertyChanged(() => Source);
                }
            }
        }

        public bool HasBorder
        {
            get => Element.HasBorder;
            set
            {
                if (Element.HasBorder != value)
                {
                    IsChanged = true;
                    Element.HasBorder = value;
                    OnPropertyChanged(() => HasBorder);
                }
            }
        }

        public bool TransparentBackground
        {
            get => Element.TransparentBackground;
            set
            {
                if (Element.TransparentBackground != value)
                {
                    IsChanged = true;
                    Element.TransparentBackground = value;
                    OnPropertyChanged(() => TransparentBackground);
                }
            }
        }

        public bool IsReadOnly { get; set; }
        #endregion

        #region Construction

        public InputImageViewModel(InputImage element, FileImageValue elementValue = null)
            : base(element)
        {
            IsElementTagRequired = true;
            _elementValue = elementValue;
            if (_elementValue != null)
            {
                // A null ImageBuffer leaves Source null.
                _source = _elementValue?.ImageBuffer?.GetBytes();
                // This handler keeps the value object pointing at this view model until DoDispose
                // removes it.
                _elementValue.ValueChanged += OnValueChanged;
            }
        }

        #endregion

        #region IInputElementViewModel implementation
        public bool RequiredSettingFinished()
        {
            // Either kind of tag is enough; no image needs to be present.
            return Tag != null || MeasureTag != null;
        }

        public IElementValue GetElementValue()
        {
            return _elementValue;
        }
        #endregion

        #region overrides

        protected override void DoDispose()
        {
            base.DoDispose();

            if (_elementValue != null)
            {
                _elementValue.ValueChanged -= OnValueChanged;
            }
        }
        #endregion

        #region Private Methods

        private void OnValueChanged(object sender, EventArgs eventArgs)
        {
            // Going through the setter marks IsChanged and notifies bindings; a null ImageBuffer
            // clears Source.
            Source = _elementValue.ImageBuffer?.GetBytes();
        }
        #endregion

    }
}
