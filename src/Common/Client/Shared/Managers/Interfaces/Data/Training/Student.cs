namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A member of a course as its teacher sees it.
    /// </summary>
    public class Student
    {
        public string StudentId { get; set; }

        public string Name { get; set; }

        public bool IsAssistant { get; set; }

        public bool IsNoSpeaking { get; set; }

        public byte[] SmallAvatar { get; set; }
    }
}
