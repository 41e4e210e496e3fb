using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigHelper
{
    /// <summary>
    /// Reads a settings file: a JSON array of sections, each {"Name", "Parameters"}, each
    /// parameter {"Name", "Type", "Value"} with Type one of Bool, Int, Long, String, IntRange,
    /// LongRange, Source or List. FormatSerializableParameter writes the same form.
    /// </summary>
    public static class SerializableParameterStruct
    {
        public static List<ISerializableParameterSection> AnalysisUserSettingInfo(string content)
        {
            var sections = new List<ISerializableParameterSection>();
            foreach (var sectionToken in JArray.Parse(content))
            {
                var section = new SerializableParameterSection { Name = (string)sectionToken["Name"] };
                foreach (var parameterToken in sectionToken["Parameters"] ?? new JArray())
                {
                    section.Parameters.Add(ReadParameter(parameterToken, true));
                }
                sections.Add(section);
            }
            return sections;
        }

        /// <summary>
        /// A list directly in a section is read as List&lt;SerializableParameter&gt; and a list
        /// inside a list as List&lt;ISerializableParameter&gt;, the two forms the parameter
        /// converters take.
        /// </summary>
        private static SerializableParameter ReadParameter(JToken token, bool inSection)
        {
            var value = token["Value"];
            var type = (string)token["Type"];
            object result;
            switch (type)
            {
                case "Bool":
                    result = (bool)value;
                    break;
                case "Int":
                    result = (int)value;
                    break;
                case "Long":
                    result = (long)value;
                    break;
                case "String":
                    result = (string)value;
                    break;
                case "IntRange":
                    result = value.ToObject<IntRangeValue>();
                    break;
                case "LongRange":
                    result = value.ToObject<LongRangeValue>();
                    break;
                case "Source":
                    result = new SourceValue
                    {
                        Source = value["Source"].Select(s => (object)(string)s).ToList(),
                        DefaultValue = (string)value["DefaultValue"]
                    };
                    break;
                case "List":
                    var items = value.Select(item => ReadParameter(item, false)).ToList();
                    result = inSection ? (object)items : items.Cast<ISerializableParameter>().ToList();
                    break;
                default:
                    throw new FormatException($"Unknown setting type {type} of {token["Name"]}");
            }
            return new SerializableParameter { Name = (string)token["Name"], Value = result };
        }
    }
}
