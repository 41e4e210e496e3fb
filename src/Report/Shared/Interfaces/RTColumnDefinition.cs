namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// One column of a grid. NaN is an automatic width.
    /// </summary>
    public class RTColumnDefinition
    {
        public double Width { get; set; } = double.NaN;
    }
}
