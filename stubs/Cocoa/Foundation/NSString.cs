// Stands in for Foundation.NSString (Xamarin.Mac): an immutable string that compares by value.
namespace Foundation
{
    public class NSString : NSObject
    {
        private readonly string _value;

        public NSString(string str)
        {
            _value = str;
        }

        public override bool Equals(object obj)
        {
            return obj is NSString other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
