// Stands in for the cloud server that the client logs in to and asks for its data. That server
// can't be had here, so this console program plays it on 127.0.0.1: it keeps its accounts and
// data in memory, seeded from a JSON file, and answers the client's requests through the same
// protocol classes and the same Network framing as the client.
using System;
using System.IO;
using System.Threading;
using Alsaren.IUS.Common.Log;

namespace miviVel.Server
{
    /// <summary>
    /// miviVel.Server &lt;port&gt; [seed.json]. Console commands: "drop" drops every client link,
    /// "quit" stops.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: miviVel.Server <port> [seed.json]");
                return 1;
            }
            var seedPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
            Logger.RegisterEngine(new ConsoleLogEngine());
            using (var server = new CloudServer(seedPath))
            {
                server.Start(port);
                string line;
                while ((line = Console.ReadLine()) == null || line.Trim() != "quit")
                {
                    if (line == null)
                    {
                        // No console to read (started in the background): serve until killed.
                        Thread.Sleep(Timeout.Infinite);
                    }
                    if (line.Trim() == "drop")
                    {
                        server.DropConnections();
                    }
                }
            }
            return 0;
        }
    }
}
