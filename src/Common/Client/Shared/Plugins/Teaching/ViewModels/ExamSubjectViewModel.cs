/*
 * Turns an ExamSubject into an editable view model. It copies the id and text and wraps each item
 * in an ExamItemViewModel together with its position.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// One subject of an exam paper with its items.
    /// </summary>
    public class ExamSubjectViewModel : ViewModel
    {
        public string Id { get; }

        public string Subject { get; set; }

        public ObservableCollection<ExamItemViewModel> Items { get; }

        public ExamSubjectViewModel(ExamSubject examSubject, int index)
        {
            Id = examSubject.Id;
            Subject = examSubject.Subject;
            // This Select overload numbers items from 0 in source order; three items get 0, 1 and
            // 2.
            Items = new ObservableCollection<ExamItemViewModel>(examSubject.Items.Select((item, i) => new ExamItemViewModel(item, i)));
        }
    }
}
