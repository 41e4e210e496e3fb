/*
 * Appends log lines to one file per local day, reopening the writer when the date rolls over; a
 * lock keeps lines from several threads whole and in order.
 */
using System;
using System.IO;

namespace Alsaren.IUS.Common.Log
{
    /// <summary>
    /// Writes each line, with its time and level, to a file of the day in CommonInitializer's log
    /// folder (yyyyMMdd.log).
    /// </summary>
    public class DefaultLogEngine : ILogEngine, IDisposable
    {
        private readonly object _lock = new object();
        private StreamWriter _writer;
        private DateTime _day;

        public void Write(LogLevel level, string message)
        {
            // The stamp is taken before waiting for the lock, so it records when Write was called.
            var now = DateTime.Now;
            lock (_lock)
            {
                // The first line after midnight closes the old day's file and opens the new one.
                if (_writer == null || _day != now.Date)
                {
                    _writer?.Dispose();
                    _day = now.Date;
                    var path = Path.Combine(CommonInitializer.LogFolder, $"{_day:yyyyMMdd}.log");
                    // Append keeps earlier lines of the same day across restarts, and AutoFlush
                    // puts each line in the file at once.
                    _writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                }
                _writer.WriteLine($"{now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}");
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _writer?.Dispose();
                // A Write after Dispose opens the day's file again.
                _writer = null;
            }
        }
    }
}
