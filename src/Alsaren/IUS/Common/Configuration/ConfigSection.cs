using System.Collections.Generic;

namespace Alsaren.IUS.Common.Configuration
{
    /// <summary>
    /// One section of an ini text: its key and value lines in file order.
    /// </summary>
    public class ConfigSection
    {
        public List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();
    }
}
