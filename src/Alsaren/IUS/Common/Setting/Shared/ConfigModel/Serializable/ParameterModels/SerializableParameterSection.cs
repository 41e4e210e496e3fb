/*
 * Settable section name with a parameter list created empty; the list can be filled but never
 * replaced, so it is never null.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels
{
    public class SerializableParameterSection : ISerializableParameterSection
    {
        public string Name { get; set; }

        public List<ISerializableParameter> Parameters { get; } = new List<ISerializableParameter>();
    }
}
