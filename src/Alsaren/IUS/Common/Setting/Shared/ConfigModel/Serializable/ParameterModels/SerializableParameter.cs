/*
 * Settable name and value; the runtime type of Value picks the Type that
 * FormatSerializableParameter writes.
 */
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels
{
    public class SerializableParameter : ISerializableParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
