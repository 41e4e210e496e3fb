namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// One row of a grid. NaN is an automatic height.
    /// </summary>
    public class RTRowDefinition
    {
        public double Height { get; set; } = double.NaN;
    }
}
