// Part of the stand-in for the cloud server (see Program.cs).
using System;
using Alsaren.IUS.Common.Log;

namespace miviVel.Server
{
    public class ConsoleLogEngine : ILogEngine
    {
        public void Write(LogLevel level, string message)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {message}");
        }
    }
}
