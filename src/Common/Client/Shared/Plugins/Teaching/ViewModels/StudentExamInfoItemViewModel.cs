using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// One exam of the student's class, named by its Description.
    /// </summary>
    public class StudentExamInfoItemViewModel : ViewModel
    {
        public string Id { get; }

        public StudentExamInfoItemViewModel(ExamInfo examInfo)
        {
            Id = examInfo.Id;
            Description = examInfo.ExamName;
        }
    }
}
