namespace Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels
{
    /// <summary>
    /// The stored form of a RangeLongParameter: its bounds and its value (DefaultValue).
    /// </summary>
    public class LongRangeValue
    {
        public long MinValue { get; set; }

        public long MaxValue { get; set; }

        public long DefaultValue { get; set; }
    }
}
