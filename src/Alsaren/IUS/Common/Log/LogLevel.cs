/*
 * Severities of a log line, lowest first; the engines print the member name.
 */
namespace Alsaren.IUS.Common.Log
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }
}
