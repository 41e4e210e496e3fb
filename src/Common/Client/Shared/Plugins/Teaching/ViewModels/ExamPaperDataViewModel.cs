/*
 * Turns an ExamPaper record into a bindable view model, including one ExamSubjectViewModel per
 * subject together with its position in the record's list. The parameterless constructor leaves
 * every property at its default.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ExamPaperDataViewModel:ViewModel
    {
        public string Id { set; get; }
        public string Name { set; get; }
        public string CreatorId { set; get; }
        public ObservableCollection<ExamSubjectViewModel> ExamSubjects { set; get; }
        public bool IsExercises { set; get; }
        public DateTime CreateTime { set; get; }

        public ExamPaperDataViewModel(ExamPaper record)
        {
            // A null record leaves every property unset, and ExamSubjects then stays null.
            if (record != null)
            {
                Id = record.Id;
                Name = record.Name;
                CreatorId = record.CreatorId;
                IsExercises = record.IsExercises;
                CreateTime = record.CreateTime;
                // Each subject's index comes from IndexOf on the record's list, which searches
                // that list again for every subject.
                ExamSubjects = new ObservableCollection<ExamSubjectViewModel>((record.ExamSubjects.Select(r => new ExamSubjectViewModel(r, record.ExamSubjects.IndexOf(r)))));
            }
        }

        public ExamPaperDataViewModel()
        {

        }

        public ExamPaper ConvertToExamPaper()
        {
            return new ExamPaper();
        }
    }
}
