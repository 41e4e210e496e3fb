namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Marks the measured value an element shows: the measure mode, item, output and unit, as in
    /// MeasureXmlData. Tags with the same four ids are equal, so a tag read back from JSON finds
    /// its value.
    /// </summary>
    public class MeasureTag
    {
        public string ModeId { get; set; }

        public string ItemId { get; set; }

        public string OutputId { get; set; }

        public string UnitId { get; set; }

        public override bool Equals(object obj)
        {
            return obj is MeasureTag other && ModeId == other.ModeId && ItemId == other.ItemId && OutputId == other.OutputId && UnitId == other.UnitId;
        }

        public override int GetHashCode()
        {
            return ((ModeId?.GetHashCode() ?? 0) * 397 ^ (ItemId?.GetHashCode() ?? 0)) * 397 ^ (OutputId?.GetHashCode() ?? 0) * 31 ^ (UnitId?.GetHashCode() ?? 0);
        }
    }
}
