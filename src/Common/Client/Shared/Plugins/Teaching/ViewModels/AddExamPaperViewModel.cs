/*
 * Edits an exam paper and saves it through the teaching manager. The parameterless constructor
 * starts a blank paper with an empty subject list, and OnAddSubject appends blank subjects. Submit
 * converts the view models back into ExamSubject data, creates or updates the paper on the server
 * and shows a hint; only a successful save reaches the base submit.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// Page that writes an exam paper: a paper without an id is created on submit, one with an id
    /// is updated. The page closes only when the server took it.
    /// </summary>
    public class AddExamPaperViewModel : ModalPageViewModel, IAddExamPaperViewModel
    {
        private readonly ITeachingManager _teachingManager;
        private readonly IUIManager _uiManager;

        public ExamPaperDataViewModel ExamPaper { get; }

        /// <summary>
        /// ExamSubjects is created here because both OnAddSubject and submit use it directly and
        /// would fail on null.
        /// </summary>
        public AddExamPaperViewModel()
            : this(new ExamPaperDataViewModel { ExamSubjects = new ObservableCollection<ExamSubjectViewModel>() })
        {
        }

        public AddExamPaperViewModel(ExamPaperDataViewModel examPaper)
        {
            _teachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            ExamPaper = examPaper;
        }

        public void OnAddSubject(object obj)
        {
            // Each new subject gets a freshly generated id, empty text and no items. Its index is
            // the count before adding, so the first subject gets 0 and the second gets 1.
            var subject = new ExamSubject(IdHelper.Generate<string>(), string.Empty, new List<string>());
            ExamPaper.ExamSubjects.Add(new ExamSubjectViewModel(subject, ExamPaper.ExamSubjects.Count));
        }

        protected override async void OnExecuteSubmitCommand(object o)
        {
            var subjects = ExamPaper.ExamSubjects.Select(s => new ExamSubject(s.Id, s.Subject, s.Items.Select(i => i.Item).ToList())).ToList();
            IsBusy = true;
            bool saved;
            if (string.IsNullOrEmpty(ExamPaper.Id))
            {
                // Creation counts as saved when the returned string is non-empty; null or empty
                // means failure.
                saved = !string.IsNullOrEmpty(await _teachingManager.CreateExamPaper(ExamPaper.Name, ExamPaper.IsExercises, subjects));
            }
            else
            {
                saved = await _teachingManager.UpdateExamPaper(ExamPaper.Id, ExamPaper.Name, subjects, ExamPaper.IsExercises);
            }
            IsBusy = false;
            // On failure the base submit is skipped, so the page keeps its edits and the user can
            // submit again.
            if (!saved)
            {
                _uiManager.ShowHintMessage("Fail");
                return;
            }
            _uiManager.ShowHintMessage("SaveSuccess");
            base.OnExecuteSubmitCommand(o);
        }
    }
}
