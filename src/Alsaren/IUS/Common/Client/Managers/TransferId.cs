namespace Alsaren.IUS.Common.Client.Managers
{
    /// <summary>
    /// Names one sending of a message, so that its result can be matched to it. A string converts
    /// to it; two are equal when their values are.
    /// </summary>
    public class TransferId
    {
        private readonly string _value;

        public TransferId(string value)
        {
            _value = value;
        }

        public static implicit operator TransferId(string value)
        {
            return value == null ? null : new TransferId(value);
        }

        public static bool operator ==(TransferId left, TransferId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TransferId left, TransferId right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            return obj is TransferId other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value?.GetHashCode() ?? 0;
        }
    }
}
