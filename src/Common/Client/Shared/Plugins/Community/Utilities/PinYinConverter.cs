using System.Text;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities
{
    /// <summary>
    /// Turns a name into a form to sort and group it by: each Chinese character of the common set
    /// (GB2312 level 1) becomes the initial of its pinyin, other characters stay as they are.
    /// </summary>
    public static class PinYinConverter
    {
        // The first GB2312 code of each initial A..Z; an initial with no characters repeats the next one's code.
        private static readonly int[] InitialCodes =
        {
            45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896,
            50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481
        };

        private const int LastCode = 55290;

        private static Encoding _gb2312;

        public static string Get(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            if (_gb2312 == null)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _gb2312 = Encoding.GetEncoding("GB2312");
            }
            var result = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                result.Append(c < 128 ? c : GetInitial(c));
            }
            return result.ToString();
        }

        private static char GetInitial(char c)
        {
            var bytes = _gb2312.GetBytes(c.ToString());
            if (bytes.Length != 2)
            {
                return c;
            }
            var code = bytes[0] * 256 + bytes[1];
            for (var i = 0; i < InitialCodes.Length; i++)
            {
                var next = i == InitialCodes.Length - 1 ? LastCode : InitialCodes[i + 1];
                if (code >= InitialCodes[i] && code < next)
                {
                    return (char)('A' + i);
                }
            }
            return c;
        }
    }
}
