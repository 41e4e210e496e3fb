/*
 * Rebuilds typed configuration parameters from deserialized sections, the reverse of the
 * conversion to serializable form. For each entry it takes the runtime type of the stored Value
 * (bool, int, long, string, or one of the range and choice value objects), picks a static factory
 * from FunsDictionary, and stamps the new parameter with the section's name. GetServerParameters
 * returns a fresh flat list on each call. GetAllSectionParameters instead fills the static
 * Parameters dictionary keyed by parameter name and marks each loaded value as the initial one, so
 * IsChanged starts false. An unknown value type throws and stops the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigHelper
{
    public class ConvertSerislizableParameterToParameter
    {
        /// <summary>
        /// Static, so every instance shares this one dictionary, and each constructor call replaces
        /// it with an empty one. Entries added by GetAllSectionParameters accumulate here across
        /// calls until that happens.
        /// </summary>
        protected static Dictionary<string, IParameter> Parameters;

        public ConvertSerislizableParameterToParameter()
        {
            Parameters = new Dictionary<string, IParameter>();
        }

        /// <summary>
        /// Keyed by the runtime type of the deserialized Value, not by parameter class. A plain int
        /// value becomes an IntParameter, while an IntRangeValue becomes a RangeIntParameter.
        /// </summary>
        protected readonly Dictionary<Type, Func<ISerializableParameter, string, IParameter>> FunsDictionary = new Dictionary<Type, Func<ISerializableParameter, string, IParameter>>
        {
                    {typeof(bool), GetBoolParameter},
                    {typeof(int), GetIntParameter},
                    {typeof(long), GetLongParameter},
                    {typeof(string), GetStringParameter},
                    {typeof(LongRangeValue), GetRangeLongParameter}, 
                    {typeof(IntRangeValue), GetRangeIntParameter},
                    { typeof(SourceValue), GetEnumStringParameter}
            };
        public Dictionary<string, IParameter> GetAllSectionParameters(List<ISerializableParameterSection> sections)
        {
            // With no sections, the existing shared dictionary is returned as is, and it may still
            // hold entries from earlier calls.
            if (!sections.Any())
                return Parameters;
            foreach (var item in sections)
            {
                LoadParameteterFromSetion(item);
            }

            return Parameters;
        }

        public List<IParameter> GetServerParameters(List<ISerializableParameterSection> sections)
        {
            var parameters = new List<IParameter>();

            if (!sections.Any())
                return parameters;
            foreach (var section in sections)
            {
                // Appends into the one list, so the result is flat, ordered by section and then by
                // entry within each section.
                LoadServerParameterFromSection(section, parameters);
            }

            return parameters;
        }

        private void LoadServerParameterFromSection(ISerializableParameterSection section, List<IParameter> parameters)
        {
            string sectionName = section.Name;
            foreach (var item in section.Parameters)
            {
                Type type = IsTypeExist(item);
                // The factory is chosen by the exact type of Value, so its cast or as-conversion
                // matches, and the null branch in the range and choice factories is not reached
                // from here.
                IParameter parameter = FunsDictionary[type].Invoke(item, sectionName);
                parameters.Add(parameter);
            }
        }

        private void LoadParameteterFromSetion(ISerializableParameterSection section)
        {
            string sectionName = section.Name;
            foreach (var item in section.Parameters)
            {
                Type type = IsTypeExist(item);
                IParameter parameter = FunsDictionary[type].Invoke(item, sectionName);
                // Sets both the initial and the saved value to the loaded value, so IsChanged
                // reads false until the value is edited.
                parameter.ChangeInitialValue();
                // Dictionary.Add throws ArgumentException when the name is already present. The
                // key is the parameter name alone, so this includes the same name in another
                // section or a name loaded by an earlier call.
                Parameters.Add(item.Name, parameter);
            }
        }

        private Type IsTypeExist(ISerializableParameter item)
        {
            // A null Value makes GetType throw NullReferenceException before the lookup runs.
            Type type = item.Value.GetType();
            // Despite its name, this method returns the type and throws for unsupported ones, so
            // callers can index FunsDictionary directly.
            if (!FunsDictionary.ContainsKey(type))
            {
                throw new Exception(string.Format("unknown type:{0}", type.Name));
            }

            return type;
        }

        protected static IParameter GetIntParameter(ISerializableParameter item, string sectionName)
        {
            // Unboxing succeeds only if the boxed value is exactly an int, which the dispatch by
            // runtime type ensures.
            var value = (int)item.Value;
            return new IntParameter
            {
                Section = sectionName,
                Value = value,
                Name = item.Name
            };
        }

        protected static IParameter GetLongParameter(ISerializableParameter item, string sectionName)
        {
            var value = (long)item.Value;
            return new LongParameter
            {
                Section = sectionName,
                Value = value,
                Name = item.Name
            };
        }

        protected static IParameter GetBoolParameter(ISerializableParameter item, string sectionName)
        {
            var value = (bool)item.Value;
            return new BoolParameter
            {
                Section = sectionName,
                Value = value,
                Name = item.Name
            };
        }

        protected static IParameter GetStringParameter(ISerializableParameter item, string sectionName)
        {
            var value = (string)item.Value;
            return new StringParameter
            {
                Section = sectionName,
                Value = value,
                Name = item.Name
            };
        }

        protected static IParameter GetJsonParameter(ISerializableParameter item, string sectionName)
        {
            var value = JsonConvert.SerializeObject(item.Value);
            return new StringParameter
            {
                Section = sectionName,
                Value = value,
                Name = item.Name
            };
        }

        protected static IParameter GetRangeLongParameter(ISerializableParameter item, string sectionName)
        {
            var resultValue = item.Value as LongRangeValue;
            if (resultValue == null)
                return null;
            return new RangeLongParameter
            {
                Section = sectionName,
                MaxValue = resultValue.MaxValue,
                MinValue = resultValue.MinValue,
                Value = resultValue.DefaultValue,
                Name = item.Name
            };
        }

        protected static IParameter GetRangeIntParameter(ISerializableParameter item, string sectionName)
        {
            var resultValue = item.Value as IntRangeValue;
            if (resultValue == null)
                return null;

            return new RangeIntParameter
            {
                Section = sectionName,
                MaxValue = resultValue.MaxValue,
                MinValue = resultValue.MinValue,
                Value = resultValue.DefaultValue,
                Name = item.Name
            };
        }

        protected static IParameter GetEnumStringParameter(ISerializableParameter item, string sectionName)
        {
            var resultValue = item.Value as SourceValue;
            if (resultValue == null)
                return null;
            // Each stored choice and the default value are turned back into strings with ToString,
            // mirroring the boxing done when they were written.
            var source = resultValue.Source.Select(soucreItem => soucreItem.ToString())
                                    .ToList();
            return new EnumStringParameter
            {
                Section = sectionName,
                Value = resultValue.DefaultValue.ToString(),
                Source = source,
                Name = item.Name
            };
        }
    }
}
