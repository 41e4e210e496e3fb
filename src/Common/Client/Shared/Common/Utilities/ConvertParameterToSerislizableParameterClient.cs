/*
 * Adds two converters to the base parameter converter, one for storage-disk parameters and one for
 * report-storage parameters, and registers them in the constructor keyed by parameter type. Each
 * converter casts the incoming parameter and turns its list of info records into child
 * SerializableParameter entries. Each child carries the outer parameter's name and a nested list
 * of name/value pairs, and all the children are wrapped in one SerializableParameter. Records with
 * blank required fields are dropped along the way.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class ConvertParameterToSerislizableParameterClient : ConvertParameterToSerislizableParameter
    {
        public ConvertParameterToSerislizableParameterClient():base()
        {
            // Keys are the concrete parameter types, and the handlers cast without checking, so
            // each handler must only receive a parameter of its key type.
            FunsDictionary.Add(typeof(EnumStorageDiskParametrer), GetEnumStorageDiskSerializableParametrer);
            FunsDictionary.Add(typeof(EnumReportStorageParameter), GetEnumReportStorageSerializableParameter);
        }

        private static SerializableParameter GetEnumStorageDiskSerializableParametrer(Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters.IParameter parameter)
        {
            var param = (EnumStorageDiskParametrer) parameter;
            var detailValues = GetStorageDiskDetailParameters(param.Name, param.StorageDiskInfos);
            // When no disk entry survives the filter, this converter returns null instead of an
            // empty parameter. The report-storage converter below has no such check and returns a
            // parameter holding an empty list.
            if (detailValues.Any())
            {
                return new SerializableParameter { Name = param.Name, Value = detailValues };
            }
            return null;
        }
        private static SerializableParameter GetEnumReportStorageSerializableParameter(Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters.IParameter parameter)
        {
            var param = (EnumReportStorageParameter)parameter;
            var detailValues = GetReportStorageDetailParameters(param.Name, param.ReportsPathInfoes);

            return new SerializableParameter { Name = param.Name, Value = detailValues };
        }

        private static List<ISerializableParameter> GetStorageDiskDetailParameters(string name, List<StorageDiskInfo> infos)
        {
            // RootFolderPath is read once, so every entry is compared against the same value.
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var serializables = new List<ISerializableParameter>();
            foreach (var info in infos)
            {
                // An entry is skipped when its account or disk is blank or whitespace, or when its
                // disk equals the platform root folder path. For example, three entries where one
                // has Disk "" and one has the root path yield a single child.
                if (string.IsNullOrWhiteSpace(info.AccountId) || string.IsNullOrWhiteSpace(info.Disk) || info.Disk == platformManager.RootFolderPath)
                {
                    continue;
                }
                // Every child reuses the outer parameter name, so the children differ only in
                // their AccountId and Disk pairs.
                var seriazlable = new SerializableParameter { Name = name };
                var detail = new List<SerializableParameter>
                {
                    new SerializableParameter {Name = "AccountId", Value = info.AccountId},
                    new SerializableParameter {Name = "Disk", Value = info.Disk}
                };
                seriazlable.Value = detail;
                serializables.Add(seriazlable);
            }

            return serializables;
        }

        private static List<ISerializableParameter> GetReportStorageDetailParameters(string name, List<ReportPathInfo> infos)
        {
            var serializables = new List<ISerializableParameter>();
            foreach (var info in infos)
            {
                // All three text fields must be non-blank. IsDefault is not checked and is passed
                // through as it is.
                if (string.IsNullOrWhiteSpace(info.Organization) 
                    || string.IsNullOrWhiteSpace(info.OrganizationName)
                    || string.IsNullOrWhiteSpace(info.Path))
                {
                    continue;
                }

                var seriazlable = new SerializableParameter { Name = name };
                var detail = new List<SerializableParameter>
                {
                    new SerializableParameter {Name = "Organization", Value = info.Organization},
                    new SerializableParameter {Name = "OrganizationName", Value = info.OrganizationName},
                    new SerializableParameter {Name = "Path", Value = info.Path},
                    new SerializableParameter {Name = "IsDefault", Value = info.IsDefault},
                };
                seriazlable.Value = detail;
                serializables.Add(seriazlable);
            }

            return serializables;
        }
    }
}
