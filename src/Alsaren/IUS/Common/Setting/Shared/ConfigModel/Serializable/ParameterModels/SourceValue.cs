using System.Collections.Generic;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels
{
    /// <summary>
    /// The stored form of an EnumStringParameter: its choices and the chosen one (DefaultValue).
    /// </summary>
    public class SourceValue
    {
        public List<object> Source { get; set; }

        public object DefaultValue { get; set; }
    }
}
