/*
 * Nullable float value whose change detection tolerates tiny differences and whose loose input is
 * parsed from text.
 */
using System;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class FloatElementValue : ElementValue<float?>
    {
        #region 私有字段

        /// <summary>
        /// Two non-null values closer than this count as equal: setting 1.00005 over 1.0 differs by
        /// about 0.00005, so the setter keeps the old value and raises no event.
        /// </summary>
        private const double Tolerance = 0.0001; 

        #endregion

        #region Construction

        public FloatElementValue(float? value) : base(value)
        {
            ValueType = ValueType.Float;
        }

        #endregion

        #region Overrides of ElementValue

        public override IElementValue Clone()
        {
            return new FloatElementValue(Value);
        }

        #endregion

        #region Overrides of ElementValue<float?>

        protected override bool ValueEquals(float? value)
        {
            if ((value == null && Value != null) || (value != null && Value == null))
                return false;
            if (value == null && Value == null)
                return true;
            if (value != null) return Math.Abs(value.Value - Value.Value) < Tolerance;
            return false;
        }

        protected override float? ConvertValue(object value)
        {
            if (value == null)
                return null;
            float result;
            // Uses float.TryParse under the current culture; "abc" yields null.
            return float.TryParse(value.ToString(), out result) ? result : (float?)null;
        }

        #endregion
    }
}
