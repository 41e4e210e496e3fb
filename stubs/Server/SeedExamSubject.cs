// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    public class SeedExamSubject
    {
        public string Id { get; set; }

        public string Subject { get; set; }

        public List<string> Items { get; set; } = new List<string>();
    }
}
