/*
 * Provides a bindable image item that holds bytes and a name, and a view model for an input image
 * list block. The block view model writes its layout settings through to the model and keeps an
 * observable Images collection. When the creator supplies a list value, the constructor calls the
 * virtual Initialize hook and then subscribes to the value's ListValueChanged event, which
 * DoDispose removes again. Both hooks are empty here, so Images stays empty unless a subclass
 * fills it.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class ImageItemViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
    {
        private byte[] _imageBytes;

        public byte[] ImageBytes
        {
            get { return _imageBytes; }
            set
            {
                // Arrays compare by reference, so assigning a new array with the same contents
                // still raises a notification, while changing bytes inside the current array does
                // not.
                if (_imageBytes != value)
                {
                    _imageBytes = value;
                    OnPropertyChanged(() => ImageBytes);
                }
            }
        }

        public string Name { get; set; }
    }


    public class InputImageListViewModel : BlockViewModel<InputImageList>, IInputElementViewModel
    {
        /// <summary>
        /// ImageWidth and ImageHeight ignore changes of 0.0001 or less, as in ImageViewModel.
        /// </summary>
        private const double Tolerance = 0.0001;


        protected ImageListElementValue ElementValue { get; }

        
        public int Column
        {
            get { return Element.Column; }
            set
            {
                if (Element.Column != value)
                {
                    IsChanged = true;
                    Element.Column = value;
                    OnPropertyChanged(() => Column);
                }
            }
        }

        public double ImageWidth
        {
            get { return Element.ImageWidth; }
            set
            {
                if (Math.Abs(Element.ImageWidth - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.ImageWidth = value;
                    OnPropertyChanged(() => ImageWidth);
                }
            }
        }

        public double ImageHeight
        {
            get { return Element.ImageHeight; }
            set
            {
                if (Math.Abs(Element.ImageHeight - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.ImageHeight = value;
                    OnPropertyChanged(() => ImageHeight);
                }
            }
        }

        /// <summary>
        /// Created empty in the constructor, whether or not a value was supplied.
        /// </summary>
        public ObservableCollection<ImageItemViewModel> Images { get; }

        public bool IsReadOnly { get; set; }

        public bool HasImageBorder
        {
            get { return Element.HasImageBorder; }
            set
            {
                if (Element.HasImageBorder != value)
                {
                    IsChanged = true;
                    Element.HasImageBorder = value;
                    OnPropertyChanged(() => HasImageBorder);
                }
            }
        }

        public bool TransparentBackground
        {
            get { return Element.TransparentBackground; }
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

        public bool HasGap
        {
            get { return Element.HasGap; }
            set
            {
                if (Element.HasGap != value)
                {
                    IsChanged = true;
                    Element.HasGap = value;
                    OnPropertyChanged(() => HasGap);
                }
            }
        }

        public InputImageListViewModel(InputImageList element, ImageListElementValue elementValue) : base(element)
        {
            IsElementTagRequired = true;
            ElementValue = elementValue;
            Images = new ObservableCollection<ImageItemViewModel>();

            if (ElementValue != null)
            {
                // Initialize is a virtual call made from the constructor, so an override runs
                // before the derived class's constructor body. It also runs before the
                // subscription, so list changes made during it do not reach
                // OnImageListValueChanged.
                Initialize();
                ElementValue.ListValueChanged += OnImageListValueChanged;
            }
        }

        public IElementValue GetElementValue()
        {
            return ElementValue;
        }

        public bool RequiredSettingFinished()
        {
            // Setup is complete once a Tag or a MeasureTag is set and Column is at least 1; with a
            // Tag but Column 0 it returns false.
            return (Tag != null || MeasureTag != null) && Column > 0;
        }

        protected virtual void OnImageListValueChanged(object sender, CollectionChangedArgs<IImageElementValue> e)
        {
        }

        protected virtual void Initialize()
        {
        }


        protected override void DoDispose()
        {
            base.DoDispose();

            // Repeats the constructor's null check, because no handler was attached when there was
            // no value.
            if (ElementValue != null)
            {
                ElementValue.ListValueChanged -= OnImageListValueChanged;
            }
        }
    }
}
