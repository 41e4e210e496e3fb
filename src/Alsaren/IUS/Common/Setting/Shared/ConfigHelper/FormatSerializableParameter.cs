/*
 * Builds JSON with Json.NET: an array of sections, each {Name, Parameters}, and each parameter
 * {Name, Type, Value}, where Type is chosen from the runtime type of Value. Lists recurse through
 * WriteParameter, and the text is indented.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigHelper
{
    /// <summary>
    /// Writes sections in the form SerializableParameterStruct reads.
    /// </summary>
    public class FormatSerializableParameter
    {
        public string WriteSectionsFormat(List<ISerializableParameterSection> sections)
        {
            var array = new JArray(sections.Select(section => new JObject(
                new JProperty("Name", section.Name),
                new JProperty("Parameters", new JArray(section.Parameters.Select(WriteParameter))))));
            return array.ToString(Formatting.Indented);
        }

        private static JObject WriteParameter(ISerializableParameter parameter)
        {
            string type;
            JToken value;
            // Cases are tested in order; string must stay ahead of IEnumerable because a string is
            // also IEnumerable and would else be written as a List.
            switch (parameter.Value)
            {
                case bool boolValue:
                    type = "Bool";
                    // For example a parameter "X" holding true becomes {"Name": "X", "Type":
                    // "Bool", "Value": true}.
                    value = boolValue;
                    break;
                case int intValue:
                    type = "Int";
                    value = intValue;
                    break;
                case long longValue:
                    type = "Long";
                    value = longValue;
                    break;
                case string stringValue:
                    type = "String";
                    value = stringValue;
                    break;
                case IntRangeValue _:
                    type = "IntRange";
                    // Range values are written by Json.NET from their public members.
                    value = JToken.FromObject(parameter.Value);
                    break;
                case LongRangeValue _:
                    type = "LongRange";
                    value = JToken.FromObject(parameter.Value);
                    break;
                case SourceValue sourceValue:
                    type = "Source";
                    value = new JObject(
                        new JProperty("Source", new JArray(sourceValue.Source.Select(s => s?.ToString()))),
                        new JProperty("DefaultValue", sourceValue.DefaultValue?.ToString()));
                    break;
                case IEnumerable items:
                    type = "List";
                    // Items that aren't ISerializableParameter are left out; the rest are written
                    // recursively with their own Type.
                    value = new JArray(items.OfType<ISerializableParameter>().Select(WriteParameter));
                    break;
                default:
                    // Null values and types with no case here, such as double, end in
                    // FormatException.
                    throw new FormatException($"Cannot write setting {parameter.Name} of type {parameter.Value?.GetType().Name}");
            }
            return new JObject(new JProperty("Name", parameter.Name), new JProperty("Type", type), new JProperty("Value", value));
        }
    }
}
