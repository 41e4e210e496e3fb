using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// A request to run the terminal API at Path with the argument Obj, Loops times.
    /// </summary>
    public class ExecuteApiEventArgs : EventArgs
    {
        public string Path { get; }

        public object Obj { get; }

        public int Loops { get; }

        public ExecuteApiEventArgs(string path, object obj, int loops)
        {
            Path = path;
            Obj = obj;
            Loops = loops;
        }
    }
}
