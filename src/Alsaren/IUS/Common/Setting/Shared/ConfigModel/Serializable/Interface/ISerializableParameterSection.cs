/*
 * A named group of parameters, written by FormatSerializableParameter as {Name, Parameters}.
 */
using System.Collections.Generic;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface
{
    public interface ISerializableParameterSection
    {
        string Name { get; }

        List<ISerializableParameter> Parameters { get; }
    }
}
