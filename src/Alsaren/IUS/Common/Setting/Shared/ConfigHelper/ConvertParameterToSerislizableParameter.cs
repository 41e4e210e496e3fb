/*
 * Turns a flat list of configuration parameters into serializable sections, one per distinct
 * Section value, each holding name/value entries. ChangeToSectionParameters groups the parameters
 * by section. It then looks up each parameter's exact runtime type in FunsDictionary and calls the
 * matching static converter. Plain types keep their value as is, while range and enum-string types
 * wrap it in a value object that also carries the bounds or the allowed choices. An unregistered
 * type aborts the whole conversion with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigHelper
{
    public class ConvertParameterToSerislizableParameter
    {
        public List<ISerializableParameterSection> ChangeToSectionParameters(
            List<IParameter> parameters)
        {
            // Only the distinct section names are taken here. GroupBy yields keys in order of
            // first appearance, so parameters in sections A, B, A produce section A and then
            // section B, and A collects both of its parameters through the filter below.
            var sectionNames = parameters
                .GroupBy(x => x.Section)
                .Select(x => x.Key);

            var serializableSections = new List<ISerializableParameterSection>();
            foreach (var sectionName in sectionNames)
            {
                var section = new SerializableParameterSection
                {
                    Name = sectionName
                };

                // A null Section matches the other null sections through ==, so those parameters
                // also end up together in one section.
                var sectionParameters = parameters.Where(x => x.Section == sectionName).ToList();

                foreach (var parameter in sectionParameters)
                {
                    // The lookup uses the exact runtime type, so a class derived from a registered
                    // parameter type is not found and triggers the exception below.
                    Type type = parameter.GetType();
                    if (!FunsDictionary.ContainsKey(type))
                    {
                        throw new Exception(string.Format("convert to file failed, unknown type:{0}", type.Name));
                    }

                    // The dictionary routes each type only to its own converter, so the cast at
                    // the start of each converter matches the instance it receives.
                    var serializableParameter = FunsDictionary[type].Invoke(parameter);
                    // A converter result of null is skipped rather than added to the section.
                    if (serializableParameter != null)
                        section.Parameters.Add(serializableParameter);
                }

                // A section is emitted only if at least one converted parameter was added to it.
                if (section.Parameters.Any())
                    serializableSections.Add(section);
            }

            return serializableSections;
        }

        /// <summary>
        /// Maps each supported parameter class to the converter that builds its serializable form.
        /// Only the reference is readonly, so a derived class can add entries for more types.
        /// </summary>
        protected readonly Dictionary<Type, Func<IParameter, SerializableParameter>> FunsDictionary = new Dictionary<Type, Func<IParameter, SerializableParameter>>
        {
            {typeof (IntParameter), GetIntSerializableParameter},
            {typeof (LongParameter), GetLongSerializableParameter},
            {typeof (BoolParameter), GetBoolSerializableParameter},
            {typeof (StringParameter), GetStringSerializableParameter},
            {typeof (RangeLongParameter), GetRangeLongSerializableParameter},
            {typeof (RangeIntParameter), GetRangIntSerializableParameter},
            {typeof (EnumStringParameter), GetEnumStringSerializableParameter}
        };

        protected static SerializableParameter GetIntSerializableParameter(IParameter parameter)
        {
            var intParameter = (IntParameter)parameter;
            return new SerializableParameter
            {
                Name = intParameter.Name,
                Value = intParameter.Value
            };
        }

        protected static SerializableParameter GetLongSerializableParameter(IParameter parameter)
        {
            var longParameter = (LongParameter)parameter;
            return new SerializableParameter
            {
                Name = longParameter.Name,
                Value = longParameter.Value
            };
        }

        protected static SerializableParameter GetBoolSerializableParameter(IParameter parameter)
        {
            var boolParameter = (BoolParameter)parameter;
            return new SerializableParameter
            {
                Name = boolParameter.Name,
                Value = boolParameter.Value
            };
        }

        protected static SerializableParameter GetStringSerializableParameter(IParameter parameter)
        {
            var stringParameter = (StringParameter)parameter;
            return new SerializableParameter
            {
                Name = stringParameter.Name,
                Value = stringParameter.Value
            };
        }

        protected static SerializableParameter GetEnumStringSerializableParameter(IParameter parameter)
        {
            var stringParameter = (EnumStringParameter)parameter;
            // Each allowed choice is boxed to object to fit SourceValue.Source, and the current
            // Value travels as DefaultValue. The reverse converter turns both back into strings
            // with ToString.
            var source = stringParameter.Source.Select(soucreItem => soucreItem as object)
                                        .ToList();
            var value = new SourceValue
            {
                Source = source,
                DefaultValue = stringParameter.Value
            };
            return new SerializableParameter
            {
                Name = stringParameter.Name,
                Value = value
            };
        }

        protected static SerializableParameter GetRangeLongSerializableParameter(IParameter parameter)
        {
            var rangeParameter = (RangeLongParameter)parameter;
            // The current Value is written as DefaultValue next to the bounds, and the reverse
            // converter reads DefaultValue back into Value.
            var value = new LongRangeValue
            {
                MaxValue = rangeParameter.MaxValue,
                MinValue = rangeParameter.MinValue,
                DefaultValue = rangeParameter.Value
            };
            return new SerializableParameter
            {
                Name = rangeParameter.Name,
                Value = value
            };
        }

        protected static SerializableParameter GetRangIntSerializableParameter(IParameter parameter)
        {
            var rangeParameter = (RangeIntParameter)parameter;
            // Same layout as the long range but with int bounds. The reader tells the two apart by
            // the runtime type of the value object, IntRangeValue or LongRangeValue.
            var value = new IntRangeValue
            {
                MaxValue = rangeParameter.MaxValue,
                MinValue = rangeParameter.MinValue,
                DefaultValue = rangeParameter.Value
            };
            return new SerializableParameter
            {
                Name = rangeParameter.Name,
                Value = value
            };
        }
    }
}
