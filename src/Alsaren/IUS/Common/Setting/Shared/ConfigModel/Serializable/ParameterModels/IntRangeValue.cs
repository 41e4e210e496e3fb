namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels
{
    /// <summary>
    /// The stored form of a RangeIntParameter: its bounds and its value (DefaultValue).
    /// </summary>
    public class IntRangeValue
    {
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int DefaultValue { get; set; }
    }
}
