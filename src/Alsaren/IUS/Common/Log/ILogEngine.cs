namespace Alsaren.IUS.Common.Log
{
    /// <summary>
    /// Receives every line that Logger writes.
    /// </summary>
    public interface ILogEngine
    {
        void Write(LogLevel level, string message);
    }
}
