/*
 * Selectable thumbnail bound to a report element value. Its selection state is read from the
 * element when SetImageElementValue is called, and for a single FileImageValue it is read again
 * whenever that value changes. User toggles through ImageCommand write back to the element. A
 * FileImageValue holds one image, so selecting sets its buffer and name and deselecting clears
 * them. An ImageListElementValue holds many, so selecting adds an entry and deselecting removes
 * the matching one. Names are compared after mapping through ImageMappingManager.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.IO;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    public class ExamImageViewModel : ViewModel,IShowDataContainer
    {
        #region private fields

        private IElementValue _elementValue;

        private bool _isSelected;

        #endregion

        #region public properties

      
        public byte[] ImageBytes { get; set; }

        public string Name { get; set; }


        /// <summary>
        /// The setter updates the element value first, then raises the property notification and
        /// SelectedChanged. Assigning the current value does nothing.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnIsSelectedChanged();
                OnPropertyChanged(() => IsSelected);

                SelectedChanged?.Invoke(this, _isSelected);
            }

        }

        public string ImageTitle { get; set; }


        public ICommand ImageCommand { get; }

        #endregion

        public event EventHandler<bool> SelectedChanged;

        public ExamImageViewModel()
        {
            ImageCommand = new ButtonCommand(OnImageCommandExecute);
        }

        /// <summary>
        /// Writes _isSelected directly instead of through IsSelected, so reading the state from the
        /// element never writes back to it or raises SelectedChanged. Only the single-file case
        /// subscribes to ValueChanged; the list case is read once here.
        /// </summary>
        public void SetImageElementValue(IElementValue imageElementValue)
        {
            _elementValue = imageElementValue;

            if (_elementValue is FileImageValue fileValue)
            {
                var fileName = GetImageName(fileValue);
                // Selected only when this image's name equals the element's mapped name.
                _isSelected = Name == fileName;

                OnPropertyChanged(() => IsSelected);

                _elementValue.ValueChanged += OnElementValueChanged;
            }
            else if (_elementValue is ImageListElementValue listValue)
            {
                var files = listValue.Value.OfType<FileImageValue>();
                _isSelected = files.Any(i => GetImageName(i) == Name);
                OnPropertyChanged(() => IsSelected);
            }
            else
            {
                _isSelected = false;
                OnPropertyChanged(() => IsSelected);
            }
        }

        private void OnElementValueChanged(object sender, EventArgs e)
        {
            if (sender is FileImageValue fileValue)
            {
                var fileName = GetImageName(fileValue);
                _isSelected = Name == fileName;

                OnPropertyChanged(() => IsSelected);
            }
       }

        private void OnImageCommandExecute(object o)
        {
            IsSelected = !IsSelected;
        }

        #region IsSelected Handle

        private void OnIsSelectedChanged()
        {
            if (_elementValue is ImageListElementValue listValue)
            {
                if (IsSelected)
                {
                    listValue.AddValue(new FileImageValue(Name) {ImageBuffer = new ByteBuffer(ImageBytes)});
                }
                else
                {
                    // Matches on either the raw stored value or its mapped name, so entries stored
                    // in either form are found. If none matches, nothing is removed.
                    var value =
                        listValue.Value.OfType<FileImageValue>()
                            .FirstOrDefault(v => v.Value == Name || GetImageName(v) == Name);

                    if (value != null)
                    {
                        listValue.RemoveValue(value);
                    }
                }
       
            }

            if (_elementValue is FileImageValue fileValue)
            {
                if (IsSelected)
                {
                    fileValue.ImageBuffer = new ByteBuffer(ImageBytes);
                    fileValue.Value = Name;
                }
                else
                {
                    fileValue.ImageBuffer = null;
                    fileValue.Value = string.Empty;
                }
            }
        }

        #endregion


        #region  helper method

        /// <summary>
        /// Returns the name the mapping manager gives for the stored value, or the stored value
        /// itself when the mapping is null or empty. For example, a value the mapping does not know
        /// is compared as it is.
        /// </summary>
        private string GetImageName(FileImageValue fileImageValue)
        {
            var mappingName = ImageMappingManager.GetImageName(fileImageValue.Value);
            if (string.IsNullOrEmpty(mappingName))
            {
                mappingName = fileImageValue.Value;
            }

            return mappingName;
        }
        #endregion
        #region dispose
        /// <summary>
        /// Unsubscribes from the element set by the most recent SetImageElementValue call.
        /// </summary>
        protected override void DoDispose()
        {
            base.DoDispose();
            if (_elementValue != null)
            {
                _elementValue.ValueChanged -= OnElementValueChanged;
            }
        }
        #endregion
    }
}
