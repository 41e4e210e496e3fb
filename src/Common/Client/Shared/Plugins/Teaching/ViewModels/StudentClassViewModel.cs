using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// One class of the student, named by its Description.
    /// </summary>
    public class StudentClassViewModel : ViewModel
    {
        public string Id { get; }

        public StudentClassViewModel(ClassInfo classInfo)
        {
            Id = classInfo.Id;
            Description = classInfo.Name;
        }
    }
}
