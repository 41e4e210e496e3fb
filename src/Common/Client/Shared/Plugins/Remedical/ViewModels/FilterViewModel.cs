/*
 * Filter page for exam records that reads and writes its settings directly on the
 * IExamRecordFilter passed in, which the base class also receives. A search only raises
 * SearchHandler, and subscribers run the query with the filter's current state.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    using System;
    using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
    using Alsaren.miviVel.Protocol.Infrastructures;

    public class FilterViewModel : AssignedTerminalsFilterViewModel, IFilterPageViewModel
    {
        private readonly IExamRecordFilter _examRecordFilter;

        public event EventHandler ClosedRequest;
        public event EventHandler MinimizedRequest;
        /// <summary>
        /// Plain auto-properties: setting them raises no change notification.
        /// </summary>
        public bool IsBusy { get; set; }
        public bool IsClosed { get; set; }

        public event EventHandler SearchHandler;

        /// <summary>
        /// Writes go to the shared filter and are announced only when the value changes. The getter
        /// always reads the filter, so changes made elsewhere show up on the next read.
        /// </summary>
        public RecordFilterType ExamRecordState
        {
            get => _examRecordFilter.ExamRecordState;
            set
            {
                if (_examRecordFilter.ExamRecordState != value)
                {
                    _examRecordFilter.ExamRecordState = value;
                    OnPropertyChanged(() => ExamRecordState);
                }
            }
        }

        public bool AssignedToMe
        {
            get => _examRecordFilter.AssignedToMe;
            set
            {
                if (_examRecordFilter.AssignedToMe != value)
                {
                    _examRecordFilter.AssignedToMe = value;
                    OnPropertyChanged(() => AssignedToMe);
                }
            }
        }

        public FilterViewModel(IExamRecordFilter examRecordFilter) : base(examRecordFilter)
        {
            _examRecordFilter = examRecordFilter;
        }

        protected override void OnExecuteResetCommand(object o)
        {
            // After the base reset, AssignedToMe is announced again so bindings re-read it from
            // the filter; ExamRecordState is not announced here.
            base.OnExecuteResetCommand(o);
            OnPropertyChanged(() => AssignedToMe);
        }

        public void OnExecuteSearch()
        {
            SearchHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Leaving the page is never blocked, and closing needs no cleanup.
        /// </summary>
        public bool CanLeave()
        {
            return true;
        }

        public void OnClosed()
        {
        }
    }
}
