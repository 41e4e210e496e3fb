/*
 * Turns serialized configuration sections into live parameter objects keyed by parameter name. The
 * constructor registers GetEnumObjectParameter as the converter for list-valued parameters in the
 * inherited FunsDictionary, replacing any converter already there. GetAllSectionParameters walks
 * the sections and picks a converter by each value's runtime type. It calls ChangeInitialValue on
 * each result and adds it to the inherited Parameters dictionary, which it returns. List values
 * named StorageDisks or ReportStorage are rebuilt by copying matching sub-entries onto
 * StorageDiskInfo or ReportPathInfo properties through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;


namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class ConvertSerislizableParameterToParameterClient : ConvertSerislizableParameterToParameter
    {
        public ConvertSerislizableParameterToParameterClient()
        {
            // The existing key is overwritten rather than added, because Dictionary.Add throws on
            // a duplicate key.
            if (FunsDictionary.Keys.Contains(typeof(List<SerializableParameter>)))
            {
                FunsDictionary[typeof(List<SerializableParameter>)] = GetEnumObjectParameter;
            }
            else
            {
                FunsDictionary.Add(typeof(List<SerializableParameter>), GetEnumObjectParameter);
            }
        }

        /// <summary>
        /// Results accumulate in the shared Parameters dictionary, so an empty list returns
        /// whatever it already holds.
        /// </summary>
        public Dictionary<string, IParameter> GetAllSectionParameters(List<ISerializableParameterSection> sections)
        {
            if (!sections.Any()) return Parameters;
            foreach (var section in sections)
            {
                LoadParameteterFromSetion(section);
            }

            return Parameters;
        }

        private void LoadParameteterFromSetion(ISerializableParameterSection section)
        {
            var sectionName = section.Name;
            foreach (var item in section.Parameters)
            {
                // Dispatch is on the value's exact runtime type, so a subclass of a registered
                // type is not matched and throws below.
                var itemType = item.Value.GetType();
                if (!FunsDictionary.ContainsKey(itemType))
                {
                    throw new Exception($"load paramteter failed,unknown type:{itemType.Name}");
                }
                var paramteter = FunsDictionary[itemType](item, sectionName);
                paramteter.ChangeInitialValue();
                // Parameter names must be unique across all sections; Parameters.Add throws
                // ArgumentException on a repeat.
                Parameters.Add(item.Name, paramteter);
            }
        }

        /// <summary>
        /// Chooses the builder by parameter name; a list-valued parameter with any other name
        /// yields null.
        /// </summary>
        protected static IParameter GetEnumObjectParameter(ISerializableParameter item, string sectionName)
        {
            if (item.Name == "StorageDisks")
            {
                return GetEnumStorgeDiskParameter(sectionName, item.Name, (List<SerializableParameter>)item.Value);
            }
            if (item.Name == "ReportStorage")
            {
                return GetEnumReportStorageParameter(sectionName, item.Name, (List<SerializableParameter>)item.Value);
            }
            return null;
        }

        private static IParameter GetEnumStorgeDiskParameter(string setionNmae, string name,
            List<SerializableParameter> serializableParameters)
        {
            var item = new EnumStorageDiskParametrer
            {
                Section = setionNmae,
                Name = name
            };

            // Each entry becomes one StorageDiskInfo; an entry whose value is not a
            // List<ISerializableParameter> still adds an info with default property values.
            foreach (var kvp in serializableParameters)
            {
                var info = new StorageDiskInfo();
                if (kvp.Value is List<ISerializableParameter> serializable)  
                {
                    var properties = info.GetType().GetProperties();
                    foreach (var s in serializable)
                    {
                        // Sub-entries are matched to public properties by exact, case-sensitive
                        // name and unmatched names are ignored; SetValue throws if the value's
                        // type does not fit the property.
                        foreach (var p in properties)
                        {
                            if (p.Name != s.Name) continue;
                            var property = info.GetType().GetProperty(p.Name);
                            property?.SetValue(info, s.Value);
                            break;
                        }
                    }
                }

                item.AddStorageDiskParameter(info);
            }
            return item;
        }

        protected static IParameter GetEnumReportStorageParameter(string setionNmae, string name,
         List<SerializableParameter> serializableParameters)
        {
            var item = new EnumReportStorageParameter
            {
                Section = setionNmae,
                Name = name
            };

            foreach (var kvp in serializableParameters)
            {
                var info = new ReportPathInfo();
                if (kvp.Value is List<ISerializableParameter> serializable)
                {
                    var properties = info.GetType().GetProperties();
                    foreach (var s in serializable)
                    {
                        foreach (var p in properties)
                        {
                            if (p.Name != s.Name) continue;

                            // IsDefault is parsed from text: a value whose lowercase string starts
                            // with "true" gives true, so "True" gives true while "yes" or "1" give
                            // false.
                            if (p.Name == "IsDefault")
                            {
                                var property = info.GetType().GetProperty(p.Name);
                                property?.SetValue(info, s.Value.ToString().ToLower().StartsWith("true"));
                                break;
                            }
                            else
                            {
                                var property = info.GetType().GetProperty(p.Name);
                                property?.SetValue(info, s.Value);
                                break;
                            }
                        }
                    }
                }

                item.AddReportParameter(info);
            }
            return item;
        }
    }
}
