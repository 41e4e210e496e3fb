/*
 * Forms the base for shape view models, exposing Stroke and Thickness that write through to the
 * element and notify without setting IsChanged.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;
using System;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class ShapeViewModel<T> : InlineElementViewModel<T>
        where T : class, IShape
    {
        /// <summary>
        /// Tolerance value for double comparing.
        /// </summary>
        private const double Tolerance = 0.0001;

        public RTColor Stroke
        {
            get => Element.Stroke;
            set
            {
                // Uses RTColor's own Equals, so a color with the same value does not count as a
                // change.
                if (!Element.Stroke.Equals(value))
                {
                    Element.Stroke = value;
                    OnPropertyChanged(() => Stroke);
                }
            }
        }

        public double Thickness
        {
            get => Element.Thickness;
            set
            {
                // Changes of 0.0001 or less are ignored; 1.0 to 1.00005 is dropped.
                if (Math.Abs(Element.Thickness - value) > Tolerance)
                {
                    Element.Thickness = value;
                    OnPropertyChanged(() => Thickness);
                }
            }
        }

        /// <summary>
        /// Protected, so only derived shape view models can be created.
        /// </summary>
        protected ShapeViewModel(T element)
            : base(element)
        { }
    }
}
