// Stands in for Foundation.NSUrl (Xamarin.Mac): a URL kept as its text.
namespace Foundation
{
    public class NSUrl : NSObject
    {
        private readonly string _urlString;

        public NSUrl(string urlString)
        {
            _urlString = urlString;
        }

        public override string ToString()
        {
            return _urlString;
        }
    }
}
