/*
 * Data contract parameter of bool type, adding nothing to ParameterBase.
 */
using System.Runtime.Serialization;

namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters
{
    [DataContract]
    public class BoolParameter : ParameterBase<bool>
    {
    }
}
