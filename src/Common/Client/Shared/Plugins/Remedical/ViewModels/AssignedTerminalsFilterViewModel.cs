using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// Base of the exam record filter page: the keyword is written straight into the filter, and
    /// ResetCommand puts the filter back to its defaults.
    /// </summary>
    public class AssignedTerminalsFilterViewModel : ViewModel
    {
        private readonly IExamRecordFilter _filter;

        public string Keyword
        {
            get => _filter.Keyword;
            set
            {
                if (_filter.Keyword != value)
                {
                    _filter.Keyword = value;
                    OnPropertyChanged(() => Keyword);
                }
            }
        }

        public ButtonCommand ResetCommand { get; }

        public AssignedTerminalsFilterViewModel(IExamRecordFilter filter)
        {
            _filter = filter;
            ResetCommand = new ButtonCommand(OnExecuteResetCommand, "Reset");
        }

        protected virtual void OnExecuteResetCommand(object o)
        {
            _filter.Reset();
            OnPropertyChanged(() => Keyword);
            OnPropertyChanged("ExamRecordState");
        }
    }
}
