/*
 * Drives a modal page that hands an exam out to a class within a time window. The constructor
 * resolves managers from AppManager and fills hour choices 0 to 23 and minute choices in 5-minute
 * steps. InitClassData is called separately and loads the class list. On submit, the chosen dates
 * and hour and minute values are combined into local start and end times. These are checked,
 * converted to UTC and sent through the teaching manager's HandOutExam. The inherited submit
 * handling runs only when that call returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class DistributeExamViewModel : ModalPageViewModel, IDistributeExamViewModel
    {
        /// <summary>
        /// These are resolved once in the constructor from AppManager.Instance and used for the
        /// life of the page.
        /// </summary>
        private readonly ITeachingManager _teachingManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IUIManager _uiManager;

        /// <summary>
        /// Submit uses only the date part of these; the time of day comes from the hour and minute
        /// selections.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        private ClassViewModel _selectedClass;
        private int _selectedHourStart;
        private int _selectedMinuteStart;
        private int _selectedHourEnd;
        private int _selectedMinuteEnd;

        public string Id { get; }
        public List<string> AnswerSheetIds { get; set; }
        public ClassViewModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                if (_selectedClass != value)
                {
                    _selectedClass = value;
                    OnPropertyChanged(()=>SelectedClass);
                }
            }
        }
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    OnPropertyChanged(() => StartDate);
                }
            }
        }
        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (_endDate != value)
                {
                    _endDate = value;
                    OnPropertyChanged(() => EndDate);
                }
            }
        }
        public DateTime SelectStartDate { set; get; }
        public int SelectedHourStart
        {
            get { return _selectedHourStart; }
            set
            {
                if (value != _selectedHourStart)
                {
                    _selectedHourStart = value;
                    OnPropertyChanged(() => SelectedHourStart);
                }
            }
        }
        public int SelectedMinuteStart
        {
            get { return _selectedMinuteStart; }
            set
            {
                if (_selectedMinuteStart != value)
                {
                    _selectedMinuteStart = value;
                    OnPropertyChanged(() => SelectedMinuteStart);
                }
            }
        }
        public int SelectedHourEnd
        {
            get { return _selectedHourEnd; }
            set
            {
                if (value != _selectedHourEnd)
                {
                    _selectedHourEnd = value;
                    OnPropertyChanged(() => SelectedHourEnd);
                }
            }
        }
        public int SelectedMinuteEnd
        {
            get { return _selectedMinuteEnd; }
            set
            {
                if (_selectedMinuteEnd != value)
                {
                    _selectedMinuteEnd = value;
                    OnPropertyChanged(() => SelectedMinuteEnd);
                }
            }
        }
        public List<int> AvailableHours { get; }
        public List<int> AvailableMinutes { get; }
        /// <summary>
        /// This stays null until InitClassData succeeds, so a failed load leaves it null.
        /// </summary>
        public ObservableCollection<ClassViewModel> Classes { set; get; }

        public DistributeExamViewModel(string id)
        {
            Id = id;
            // Both dates start as today, so the default window falls within a single day.
            _startDate = DateTime.Now;
            _endDate = DateTime.Now;
            
            SelectStartDate = DateTime.Now;

            _teachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();

            AvailableHours = new List<int>();
            for (int i = 0; i < 24; i++)
            {
                AvailableHours.Add(i);
            }
            AvailableMinutes = new List<int>();
            // Minutes step by 5, which gives 12 values: 0, 5, and so on up to 55.
            for (int i = 0; i < 60; i += 5)
            {
                AvailableMinutes.Add(i);
            }
            // SelectedHourStart is still 0 here, so the default window runs from 00:00 to 01:00
            // today; the setter raises a change for SelectedHourEnd.
            SelectedHourEnd = SelectedHourStart + 1;
        }

        /// <summary>
        /// Classes is replaced rather than filled once the manager has loaded, and a property change
        /// is raised for it.
        /// </summary>
        public async void InitClassData()
        {
            try
            {
                // Awaited; Classes is built from the manager's freshly loaded data.
                await _teachingManager.GetClasses(0);
                Classes =
                    new ObservableCollection<ClassViewModel>(
                        _teachingManager.Classes.Select(r => new ClassViewModel(r)));
                OnPropertyChanged(() => Classes);
            }
            catch (Exception ex)
            {
                // Errors are only logged, and Classes keeps whatever it held before.
                Logger.WriteLineError(string.Format("GetClasses failed, ex:{0}", ex));
            }
        }

        protected override async void OnExecuteSubmitCommand(object o)
        {
            // A class with an empty id counts as not selected.
            if (SelectedClass == null || string.IsNullOrEmpty(SelectedClass.Id))
            {
                _uiManager.ShowHintMessage("SelectClassHit");
                return;
            }
            // Seconds are fixed at 0; for example, hour 9 and minute 30 on StartDate's day give
            // 09:30:00 local time.
            var start = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day,SelectedHourStart,SelectedMinuteStart,0);
            var end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, SelectedHourEnd, SelectedMinuteEnd, 0);
            // The checks run in order and each stops at its own hint: missing class, then start
            // not before end (equal times included), then either time already past.
            if (start >= end)
            {
                _uiManager.ShowHintMessage("ExamDateTimeHit");
                return;
            }
            if (start < DateTime.Now || end < DateTime.Now)
            {
                _uiManager.ShowHintMessage("ExamDateTimeEarlyHit");
                return;
            }

            // Times are sent as UTC, and this page always passes an empty string as the course id.
            var result = await Distribute(Id, SelectedClass.Id, String.Empty, start.ToUniversalTime(), end.ToUniversalTime());
            // An empty or null result means success; any other string is shown as the hint text,
            // and the base submit is skipped.
            if (string.IsNullOrEmpty(result))
            {
                _uiManager.ShowHintMessage("DistributeSuccess");
            }
            else
            {
                _uiManager.ShowHintMessage(result);
                return;
            }
            base.OnExecuteSubmitCommand(o);
        }

        /// <summary>
        /// Forwards every argument to HandOutExam and returns its string result unchanged.
        /// </summary>
        private async Task<string> Distribute(string id, string selectedClassId, string courseId, DateTime startTime, DateTime endTime)
        {
            return await _teachingManager.HandOutExam(id, selectedClassId, courseId, startTime, endTime);
        }
    }
}
