// Stands in for Foundation.NSLocale (Xamarin.Mac): the user's preferred languages, taken from the
// process's UI culture (LANG on this machine), English when none is set.
using System.Globalization;

namespace Foundation
{
    public class NSLocale : NSObject
    {
        public static string[] PreferredLanguages
        {
            get
            {
                var name = CultureInfo.CurrentUICulture.Name;
                return new[] { string.IsNullOrEmpty(name) ? "en" : name };
            }
        }
    }
}
