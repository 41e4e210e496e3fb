// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace miviVel.Server
{
    /// <summary>
    /// What the server holds, read from the JSON seed file it is given.
    /// </summary>
    public class SeedData
    {
        public List<SeedAccount> Accounts { get; set; } = new List<SeedAccount>();

        public SeedAfterSales AfterSales { get; set; } = new SeedAfterSales();

        public List<SeedExamRecord> ExamRecords { get; set; } = new List<SeedExamRecord>();

        public List<SeedExamData> ExamDatas { get; set; } = new List<SeedExamData>();

        public SeedCommunity Community { get; set; } = new SeedCommunity();

        public SeedTraining Training { get; set; } = new SeedTraining();

        public SeedTeaching Teaching { get; set; } = new SeedTeaching();

        public List<SeedUpgrade> Upgrades { get; set; } = new List<SeedUpgrade>();

        /// <summary>
        /// The storage's files at start: file token and the path of the file, relative to the seed file.
        /// </summary>
        public Dictionary<string, string> Files { get; set; } = new Dictionary<string, string>();

        public static SeedData Load(string path)
        {
            return JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(path));
        }

        public SeedAccount FindAccount(string name)
        {
            return Accounts.FirstOrDefault(a => a.Name == name);
        }
    }
}
