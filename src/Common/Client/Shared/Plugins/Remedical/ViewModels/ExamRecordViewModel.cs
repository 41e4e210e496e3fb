using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// An exam record as its pages show it; IsFinished tells whether the record is closed for
    /// reporting.
    /// </summary>
    public class ExamRecordViewModel : ViewModel
    {
        private bool _isFinished;

        public ExamRecord Model { get; }

        public bool IsFinished
        {
            get { return _isFinished; }
            set
            {
                if (_isFinished != value)
                {
                    _isFinished = value;
                    OnPropertyChanged(() => IsFinished);
                }
            }
        }

        public ExamRecordViewModel(ExamRecord record)
        {
            Model = record;
        }
    }
}
