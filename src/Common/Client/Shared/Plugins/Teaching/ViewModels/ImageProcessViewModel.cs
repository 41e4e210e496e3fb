/*
 * Runs the modal page where a teacher marks one student image against an answer sheet. The
 * constructor picks a display file, builds a TeachingDisplayViewModel for it and preselects the
 * sheet whose image token matches. Question fill commands record the display's current frame as
 * each question's TargetTime, and the display's EraseAnswer event resets it to -1. Save and submit
 * both go through SaveAnswer, which checks the exam window and sends one (question Id, TargetTime)
 * pair per question to the teaching manager.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using System.Collections.ObjectModel;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ImageProcessViewModel : ModalPageViewModel, IImageProcessViewModel
    {
        private readonly IUIManager _uiManager;
        private readonly ITeachingManager _teachingManager;

        private ImageExamPaperViewModel _selectedExamPaper;
        private TeachingDisplayViewModel _displayViewModel;
        private readonly TeachingTerminalImageData _imageData;

        public ButtonCommand DeleteCommand { get; set; }

        public ButtonCommand SaveCommand { get; set; }

        public TeachingTerminalImageData ImageData
        {
            get
            {
                return _imageData;
            }
        }

        public ImageExamPaperViewModel SelectedExamPaper
        {
            get
            {
                return _selectedExamPaper;
            }
            set
            {
                // Reassigning the same sheet does nothing, so questions are not rewired and their
                // TargetTime values are not reset.
                if (_selectedExamPaper != value)
                {
                    _selectedExamPaper = value;
                    OnExamPaperChanged();
                    OnPropertyChanged(() => SelectedExamPaper);
                }
            }
        }

        public TeachingDisplayViewModel DisplayViewModel
        {
            get
            {
                return _displayViewModel;
            }
            set
            {
                if (_displayViewModel != value)
                {
                    _displayViewModel = value;
                    OnPropertyChanged(() => DisplayViewModel);
                }
            }
        }

        public ObservableCollection<ImageExamPaperViewModel> ExamPapers { get; set; }

        public ImageProcessViewModel(TeachingTerminalImageData imageData, List<AnswerSheet> answerSheets)
        {
            _imageData = imageData;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _teachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            ExamPapers = new ObservableCollection<ImageExamPaperViewModel>();

            DeleteCommand = new ButtonCommand(OnExecuteDeleteCommand);
            SaveCommand = new ButtonCommand(OnExecuteSaveCommand);
            SubmitCommand = new ButtonCommand(OnExecuteSubmitCommand);

            // The low-quality file is preferred for display, and the first file is used when none
            // is marked low.
            ExamDataFileInfo displayFile = imageData.Files.FirstOrDefault(f => f.ImageQuality == ImageQuality.Low) ?? imageData.Files.FirstOrDefault();
            // DisplayViewModel must exist before the sheet loop below, because selecting a sheet
            // runs OnExamPaperChanged, which reads DisplayViewModel.
            DisplayViewModel = new TeachingDisplayViewModel(displayFile.FileTokenString, false);
            DisplayViewModel.EraseAnswer += OnEraseAnswer;

            // Editing stays disabled until a sheet is selected, either by the token match below or
            // later by the user.
            IsEnabled = false;

            foreach (var item in answerSheets)
            {
                // Sheets with a repeated Id are dropped, so only the first occurrence is listed.
                if (ExamPapers.FirstOrDefault(x => x.Id == item.Id) == null)
                {
                    var examPaperViewModel = new ImageExamPaperViewModel(item);
                    ExamPapers.Add(examPaperViewModel);

                    if (item.ImageToken == displayFile.FileTokenString)
                    {
                        SelectedExamPaper = examPaperViewModel;
                    }
                }
            }
        }

        private void OnExamPaperChanged()
        {
            if (_selectedExamPaper != null)
            {
                IsEnabled = true;
                foreach (var item in _selectedExamPaper.Questions)
                {
                    // Every question gets a fresh fill command bound to this page, replacing any
                    // command left from an earlier selection.
                    item.FillCommand = new ButtonCommand(FillAnswer);
                }

                // When the sheet was marked on a different image, its stored frames do not belong
                // to the displayed file. Every question is therefore reset to -1, meaning "not
                // marked".
                if (_selectedExamPaper.ImageToken != DisplayViewModel.FileTokenString)
                {
                    foreach (var item in _selectedExamPaper.Questions)
                    {
                        item.TargetTime = -1;
                    }
                }
                // The answer details are handed to the display, which shows only those with
                // TargetTime >= 0.
                DisplayViewModel.InitAnswerDetails(_selectedExamPaper.Questions.Select(x => x.AnswerDetail).ToList());
            }
        }

        private void FillAnswer(object obj)
        {
            string id = obj as string;
            if (!string.IsNullOrEmpty(id))
            {
                // Disabled questions cannot be filled.
                var question = SelectedExamPaper.Questions.FirstOrDefault(q => q.Id == id &&
                    q.IsEnabled);
                if (question != null)
                {
                    // The display returns the current frame, or -1 if it is read-only, has no
                    // frames yet, or already has an answer on that frame. For example, filling a
                    // second question on frame 3 stores -1.
                    question.TargetTime = DisplayViewModel.FillAnswer(question.Id,
                        question.Description);
                }
            }
        }

        /// <summary>
        /// Raised by the display after it has removed an answer, this marks the matching question
        /// as unanswered again.
        /// </summary>
        private void OnEraseAnswer(object sender, string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                var question = SelectedExamPaper.Questions.FirstOrDefault(q => q.Id == id);
                if (question != null)
                {
                    question.TargetTime = -1;
                }
            }
        }

        private async void OnExecuteDeleteCommand(object o)
        {
            if (_uiManager.ShowMessageBox("Prompt", "ConfirmDeleteImage", MessageBoxButtonEnum.OkCancel) ==
                MessageBoxResult.Ok)
            {
                bool result = await _teachingManager.DeleteTeachingImage(ImageData.Id);
                if (result)
                {
                    _uiManager.ShowHintMessage("Success");
                    // The page closes only after the delete succeeds. On failure it stays open
                    // with a hint.
                    OnClosedRequest();
                }
                else
                {
                    _uiManager.ShowHintMessage("Fail");
                }
            }
        }

        private async void OnExecuteSaveCommand(object o)
        {
            IsBusy = true;
            // Failure hints are shown inside SaveAnswer, so only success is reported here.
            bool result = await SaveAnswer(false);

            if (result)
            {
                _uiManager.ShowHintMessage("SaveSuccess");
            }
            IsBusy = false;
        }

        protected async override void OnExecuteSubmitCommand(object o)
        {
            // A negative TargetTime means the question has no answer frame. One unanswered
            // question blocks submission before any prompt appears.
            var question = SelectedExamPaper.Questions.FirstOrDefault(x=>x.TargetTime<0);
            if (question != null)
            {
                _uiManager.ShowHintMessage("PaperNotFinished");
                return;
            }

            if (_uiManager.ShowMessageBox("Prompt", "ConfirmSubmitTeachingExam", MessageBoxButtonEnum.OkCancel) == MessageBoxResult.Ok)
            {
                IsBusy = true;
                bool result = await SaveAnswer(true);

                if (result)
                {
                    _uiManager.ShowHintMessage("SubmitSuccess");
                    // The base submit runs only after the answers were sent with isSubmitted true
                    // and accepted.
                    base.OnExecuteSubmitCommand(o);
                }
                IsBusy = false;
            }
        }

        private async Task<bool> SaveAnswer(bool isSubmitted)
        {
            // The exam window is compared with local DateTime.Now. Outside StartTime..EndTime
            // nothing is sent and false is returned.
            if(_selectedExamPaper.StartTime>DateTime.Now|| _selectedExamPaper.EndTime<DateTime.Now)
            {
                _uiManager.ShowHintMessage("NotWithinExamDate");
                return false;
            }

            // A null or empty message type means the manager accepted the answers. Any other value
            // is shown as the hint key and counts as failure.
            string msgType = await _teachingManager.HandAnswer(SelectedExamPaper.Id, _imageData.Id, _displayViewModel.FileTokenString, (from x in SelectedExamPaper.Questions
                                                                                                                                         select new SubjectAnswer(x.Id, x.TargetTime)).ToList(), isSubmitted);
            if (string.IsNullOrEmpty(msgType))
            {
                return true;
            }

            _uiManager.ShowHintMessage(msgType);
            return false;
        }
    }
}
