/*
 * Defines observable configuration parameters: a generic base for plain values and another for
 * numeric ranges. Each tracks a current value, an initial value used for change detection, and a
 * saved value, and raises ValueChanged only when the current value actually changes. After
 * ChangeInitialValue, IsChanged stays false until Value differs from that initial value, and it
 * returns to false if Value is set back.
 */
using System;
using System.Runtime.Serialization;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters
{
    #region Base Class

    /// <summary>
    /// Only Value is marked DataMember, so DataContractSerializer writes Value but not Name or
    /// Section.
    /// </summary>
    [DataContract]
    public abstract class ParameterBase<T> : IParameterBase, IParameter
    {
        private T _initialValue;
        private T _value;
        public T SavedValue { get; private set; }

        [DataMember]
        public T Value
        {
            get { return _value; }
            set
            {
                // The comparison uses object.Equals, so assigning an equal value raises no event.
                // For example, setting 5 when the value is already 5 is silent.
                if (!Equals(_value, value))
                {
                    _value = value;
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        ///     参数名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     段名称
        /// </summary>
        public string Section { get; set; }

        public bool IsChanged
        {
            // Before ChangeInitialValue runs, the initial value is default(T). A fresh int
            // parameter with Value 3 therefore reports changed.
            get { return (!Equals(_initialValue, Value)); }
        }

        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            // Reads the delegate once, so an unsubscribe on another thread cannot null it between
            // the check and the call.
            var handler = ValueChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        public void ChangeInitialValue()
        {
            _initialValue = Value;
            SavedValue = Value;
        }

        public void ChangeSavedValue()
        {
            SavedValue = Value;
        }

        /// <summary>
        /// Only a ParameterBase with the same T is accepted, and anything else is ignored. The
        /// initial value is left alone, so IsChanged can become true.
        /// </summary>
        public void ChangeParameterValue(object value)
        {
            var parameter = value as ParameterBase<T>;
            if (parameter != null)
            {
                Value = parameter.Value;
                SavedValue = Value;
            }
        }
    }

    [DataContract]
    public abstract class RangeParameterBase<T> : IParameter
        where T : struct
    {
        /// <summary>
        /// Value is stored as given; the setter does not compare it with MinValue or MaxValue.
        /// </summary>
        private T _value;

        private T _initialValue;
        public abstract void ChangeParameterValue(object value);

        public T SavedValue { get; protected set; }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Here MinValue, MaxValue and Value are serialized, while Name and Section are not.
        /// </summary>
        [DataMember]
        public T MinValue { get; set; }

        [DataMember]
        public T MaxValue { get; set; }

        public T InitialValue
        {
            get { return _initialValue; }
        }

        [DataMember]
        public T Value
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        ///     参数名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     段名称
        /// </summary>
        public string Section { get; set; }

        /// <summary>
        ///     最初值与现在值不同
        /// </summary>
        public bool IsChanged
        {
            get { return (!Equals(_initialValue, Value)); }
        }

        private void OnValueChanged()
        {
            var handler = ValueChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     改变初值
        /// </summary>
        public void ChangeInitialValue()
        {
            _initialValue = Value;
            SavedValue = Value;
        }

        public void ChangeSavedValue()
        {
            SavedValue = Value;
        }
    }

    #endregion

    #region Leafs

    [DataContract]
    public class RangeLongParameter : RangeParameterBase<long>
    {
        /// <summary>
        /// Accepts a plain LongParameter rather than another range parameter and ignores anything
        /// else. Bounds and initial value stay as they are.
        /// </summary>
        public override void ChangeParameterValue(object value)
        {
            var parameter = value as LongParameter;
            if (parameter != null)
            {
                Value = parameter.Value;
                SavedValue = Value;
            }
        }
    }

    [DataContract]
    public class RangeIntParameter : RangeParameterBase<int>
    {
        /// <summary>
        /// Accepts a plain IntParameter and ignores anything else. Only Value and SavedValue are
        /// updated.
        /// </summary>
        public override void ChangeParameterValue(object value)
        {
            var parameter = value as IntParameter;
            if (parameter != null)
            {
                Value = parameter.Value;
                SavedValue = Value;
            }
        }
    }

    /// <summary>
    /// Uses the base unchanged. String comparison in the setter and in IsChanged is by content,
    /// because object.Equals calls string's override.
    /// </summary>
    [DataContract]
    public class StringParameter : ParameterBase<string>
    {
    }

    #endregion
}
