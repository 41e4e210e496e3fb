using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// An answer sheet the student answers on a terminal image: its questions, the image it was
    /// answered on, and the time it may be answered in. Description is the exam's name.
    /// </summary>
    public class ImageExamPaperViewModel : ViewModel
    {
        public string Id { get; }

        public string ImageToken { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public ObservableCollection<ImageAnswerViewModel> Questions { get; }

        public ImageExamPaperViewModel(AnswerSheet answerSheet)
        {
            Id = answerSheet.Id;
            Description = answerSheet.ExamName;
            ImageToken = answerSheet.ImageToken;
            StartTime = answerSheet.StartTime;
            EndTime = answerSheet.EndTime;
            Questions = new ObservableCollection<ImageAnswerViewModel>(answerSheet.AnswerDetails.Select(a => new ImageAnswerViewModel(a.SubjectId, a.SubjectName, a.TargetTime, true)));
        }
    }
}
