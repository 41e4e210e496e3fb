/*
 * Adds Width and BorderStyle to the shared stroke and thickness properties for a line shape,
 * writing through to the element without setting IsChanged.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using System;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class LineViewModel : ShapeViewModel<Line>
    {
        /// <summary>
        /// Tolerance value for double comparing.
        /// </summary>
        private const double Tolerance = 0.0001;

        public double Width
        {
            get => Element.Width;
            set
            {
                // Changes of 0.0001 or less are ignored, so setting 2.0 to 2.00005 neither updates
                // nor notifies.
                if (Math.Abs(Element.Width - value) > Tolerance)
                {
                    Element.Width = value;
                    OnPropertyChanged(() => Width);
                }
            }
        }

        public RTBorderStyle BorderStyle
        {
            get => Element.BorderStyle;
            set
            {
                if (value != Element.BorderStyle)
                {
                    Element.BorderStyle = value;
                    OnPropertyChanged(() => BorderStyle);
                }
            }
        }

        public LineViewModel(Line element)
            : base(element)
        { }
    }
}
