/*
 * Fans each log line out to every engine registered so far; with none registered, lines are
 * dropped.
 */
using System.Collections.Generic;

namespace Alsaren.IUS.Common.Log
{
    /// <summary>
    /// Hands each line to the registered engines.
    /// </summary>
    public static class Logger
    {
        private static readonly List<ILogEngine> _engines = new List<ILogEngine>();

        public static void RegisterEngine(ILogEngine engine)
        {
            // Registration and snapshotting both lock the list itself, so an engine may be added
            // while lines are written.
            lock (_engines)
            {
                _engines.Add(engine);
            }
        }

        public static void WriteLineDebug(string message) => Write(LogLevel.Debug, message);

        public static void WriteLineInfo(string message) => Write(LogLevel.Info, message);

        public static void WriteLineWarn(string message) => Write(LogLevel.Warn, message);

        public static void WriteLineError(string message) => Write(LogLevel.Error, message);

        private static void Write(LogLevel level, string message)
        {
            ILogEngine[] engines;
            lock (_engines)
            {
                // Engines are called on a copy outside the lock, so a slow engine does not block
                // registration.
                engines = _engines.ToArray();
            }
            foreach (var engine in engines)
            {
                // An engine that throws stops the remaining engines for this line and passes the
                // exception to the caller.
                engine.Write(level, message);
            }
        }
    }
}
