/*
 * Turns ini text into an ordered list of sections in one pass, each header opening a new section
 * that takes the key/value lines after it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Alsaren.IUS.Common.Configuration
{
    /// <summary>
    /// Reads ini text: "[name]" starts a section, "key=value" lines fill it; blank lines and lines
    /// starting with ';' or '#' are skipped.
    /// </summary>
    public class ConfigManager
    {
        public IEnumerable<ConfigSection> GetSections(string iniText)
        {
            var sections = new List<ConfigSection>();
            ConfigSection section = null;
            // Null text reads as empty and yields an empty list.
            using (var reader = new StringReader(iniText ?? string.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith(";", StringComparison.Ordinal) || line.StartsWith("#", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                    {
                        // The text between the brackets is not kept; sections are told apart only
                        // by their order.
                        section = new ConfigSection();
                        sections.Add(section);
                        continue;
                    }
                    var index = line.IndexOf('=');
                    // Lines before the first header, lines with no '=' (index -1) and lines
                    // starting with '=' (index 0) are skipped.
                    if (section == null || index <= 0)
                    {
                        continue;
                    }
                    // Splits at the first '=', so "a = b=c" gives key "a" and value "b=c".
                    section.Items.Add(new KeyValuePair<string, string>(line.Substring(0, index).Trim(), line.Substring(index + 1).Trim()));
                }
            }
            return sections;
        }
    }
}
