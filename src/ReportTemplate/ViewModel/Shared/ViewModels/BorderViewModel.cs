using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    /// <summary>
    /// Edits one border of a cell; every change is written to the border it wraps.
    /// </summary>
    public class BorderViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
    {
        private readonly RTBorder _border;

        public RTBorderStyle BorderStyle
        {
            get { return _border.BorderStyle; }
            set
            {
                if (_border.BorderStyle != value)
                {
                    _border.BorderStyle = value;
                    OnPropertyChanged(() => BorderStyle);
                }
            }
        }

        public RTColor BorderBrush
        {
            get { return _border.Color; }
            set
            {
                if (!_border.Color.Equals(value))
                {
                    _border.Color = value;
                    OnPropertyChanged(() => BorderBrush);
                }
            }
        }

        public float Thickness
        {
            get { return _border.Thickness; }
            set
            {
                if (!_border.Thickness.Equals(value))
                {
                    _border.Thickness = value;
                    OnPropertyChanged(() => Thickness);
                }
            }
        }

        public BorderViewModel(RTBorder border)
        {
            _border = border;
        }

        /// <summary>
        /// The copy wraps a border of its own, so editing it leaves this border as it is.
        /// </summary>
        public BorderViewModel Clone()
        {
            var border = new RTBorder();
            border.Update(_border);
            return new BorderViewModel(border);
        }

        /// <summary>
        /// Borders are equal when their style, colour and thickness are.
        /// </summary>
        public bool Equals(BorderViewModel other)
        {
            return other != null && _border.Equals(other._border);
        }
    }
}
