namespace Alsaren.IUS.Common.Client.Interfaces
{
    /// <summary>
    /// Shows a short hint text that goes away by itself.
    /// </summary>
    public interface IHintMessageIndicator
    {
        void Show(string message);
    }
}
