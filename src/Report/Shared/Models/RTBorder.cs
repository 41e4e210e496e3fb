/*
 * Holds a border's style, color and thickness, raises events when the style or color actually
 * changes, and compares borders by value.
 */
using System;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class RTBorder : IEquatable<RTBorder>
    {
        RTBorderStyle _borderStyle;
        RTColor _color;

        /// <summary>
        /// Raised only when the style or color setter receives a different value, so assigning the
        /// same value stays silent; Thickness has no matching event.
        /// </summary>
        public event EventHandler BorderStyleChanged;
        public event EventHandler BorderColorChanged;

        public RTBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    BorderStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public RTColor Color
        {
            get { return _color; }
            set
            {
                if (!_color.Equals(value))
                {
                    _color = value;
                    BorderColorChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public float Thickness { get; set; }

        public RTBorder()
        {
            // These go through the property setters, but no handler can be attached during
            // construction, so no event fires here.
            BorderStyle = RTBorderStyle.Solid;
            Color = RTColor.Black;
            Thickness = 1f;
        }

        #region Update
        /// <summary>
        /// Update the specified border.
        /// </summary>
        /// <param name="border">Border.</param>
        public void Update(RTBorder border)
        {
            // The border argument must not be null. Copying through the setters means each event
            // fires only for values that differ.
            BorderStyle = border.BorderStyle;
            Color = border.Color;
            Thickness = border.Thickness;
        }
        #endregion

        #region Equals
        public bool Equals(RTBorder other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // float.Equals is used for Thickness, so two NaN thicknesses compare equal, unlike
            // with ==.
            return BorderStyle == other.BorderStyle &&
                Color.Equals(other.Color) &&
                Thickness.Equals(other.Thickness);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((RTBorder)obj);
        }

        public override int GetHashCode()
        {
            // Built from the same three values Equals compares, so equal borders get equal hashes;
            // overflow wraps in the default unchecked context.
            return ((int)BorderStyle * 397 ^ Color.GetHashCode()) * 397 ^ Thickness.GetHashCode();
        }
        #endregion
    }
}
