/*
 * Base for image element view models. It writes stretch, width and height through to the image
 * model and raises a property notification when a value changes.
 */
using System;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public abstract class ImageViewModel<T> : InlineElementViewModel<T>, IImageViewModel where T : class, IImage

    {
        /// <summary>
        /// Width and Height treat differences up to 0.0001 as equal; setting Width to 100.00005
        /// when it is 100 changes nothing and raises no notification.
        /// </summary>
        private const double Tolerance = 0.0001;

        public ImageStretch Stretch
        {
            get { return Element.Stretch; }
            set
            {
                if (Element.Stretch != value)
                {
                    Element.Stretch = value;
                    OnPropertyChanged(() => Stretch);
                }
            }
        }

        public double Width
        {
            get { return Element.Width; }
            set
            {
                if (Math.Abs(Element.Width - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.Width = value;
                    OnPropertyChanged(() => Width);
                }
            }
        }

        public double Height
        {
            get { return Element.Height; }
            set
            {
                if (Math.Abs(Element.Height - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.Height = value;
                    OnPropertyChanged(() => Height);
                }
            }
        }

        protected ImageViewModel(T element) : base(element)
        {
        }
    }
}
