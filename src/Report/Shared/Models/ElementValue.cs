/*
 * Generic base for element values: the Value setter stores a value and raises ValueChanged only
 * when the subclass's ValueEquals says the new value differs, while SetValue converts loose input
 * and writes the field directly, raising no event.
 */
using System;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    ///     元素赋值类
    /// </summary>
    public abstract class ElementValue<T> : IElementValue
    {
        private T _value;

        public T Value
        {
            get { return _value; }

            set
            {
                if (ValueEquals(value))
                    return;

                _value = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        public event EventHandler ValueChanged;

        public ValueType ValueType { get; protected set; }

        protected ElementValue(T value)
        {
            // Goes through the setter, so ValueEquals runs during construction; no handler can be
            // subscribed yet, so no event is observed.
            Value = value;
        }


        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            _value = ConvertValue(value);
        }


        protected abstract bool ValueEquals(T value);

        public abstract IElementValue Clone();

        protected abstract T ConvertValue(object value);

    }
}
