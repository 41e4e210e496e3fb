// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// Teaching: the classes, the exam papers, their distributions to classes, the answer sheets
    /// handed out from them, the terminal images students took and the teaching terminals.
    /// </summary>
    public class SeedTeaching
    {
        public List<SeedClass> Classes { get; set; } = new List<SeedClass>();

        public List<SeedExamPaper> ExamPapers { get; set; } = new List<SeedExamPaper>();

        public List<SeedDistribution> Distributions { get; set; } = new List<SeedDistribution>();

        public List<SeedAnswerSheet> AnswerSheets { get; set; } = new List<SeedAnswerSheet>();

        public List<SeedTeachingImage> Images { get; set; } = new List<SeedTeachingImage>();

        public List<SeedTeachingTerminal> Terminals { get; set; } = new List<SeedTeachingTerminal>();
    }
}
