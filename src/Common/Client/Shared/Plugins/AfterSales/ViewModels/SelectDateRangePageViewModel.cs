/*
 * Lets the user pick a time window, either as a preset relative to the current UTC time or as a
 * custom range with time pickers. Setting SelectDateType recomputes DateTimeFrom, DateTimeTo and
 * ShowTimePicker, and the constructor starts with the last 24 hours. Confirm accepts only an end
 * that is not in the future and a start strictly before the end. It then asks the page to close
 * and raises DateRangeSelected with the range.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    public class SelectDateRangePageViewModel : BasePageViewModel, ISelectDateRangePageViewModel
    {
        private DateTime _dateTimeFrom;
        private DateTime _dateTimeTo;

        private string _selectDateType;
        private bool _showTimePicker;

        public DateTime DateTimeFrom
        {
            get => _dateTimeFrom;
            set
            {
                if (_dateTimeFrom != value)
                {
                    _dateTimeFrom = value;
                    OnPropertyChanged(() => DateTimeFrom);
                }
            }
        }

        public DateTime DateTimeTo
        {
            get => _dateTimeTo;
            set
            {
                if (_dateTimeTo != value)
                {
                    _dateTimeTo = value;
                    OnPropertyChanged(() => DateTimeTo);
                }
            }
        }

        public string SelectDateType
        {
            get => _selectDateType;
            set
            {
                if (_selectDateType != value)
                {
                    _selectDateType = value;
                    OnPropertyChanged(() => SelectDateType);
                    OnSelectDateTypeChanged();
                }
            }
        }

        public bool ShowTimePicker
        {
            get => _showTimePicker;
            set
            {
                if (_showTimePicker != value)
                {
                    _showTimePicker = value;
                    OnPropertyChanged(() => ShowTimePicker);
                }
            }
        }

        public ButtonCommand ConfirmCommand
        {
            get;
        }

        /// <summary>
        /// Choices are the DateType names, so SelectDateType must be one of them: Enum.Parse in
        /// OnSelectDateTypeChanged throws for any other string, including null.
        /// </summary>
        public IReadOnlyList<string> Items => Enum.GetNames(typeof(DateType));

        public event EventHandler<SelectDateArgs> DateRangeSelected;

        public SelectDateRangePageViewModel()
        {
            ConfirmCommand = new ButtonCommand(OnConfirm, "Confirm", null);

            // Setting the type runs OnSelectDateTypeChanged, so the page opens with a filled range
            // rather than default DateTime values.
            SelectDateType = DateType.LastInTwentyFourHours.ToString();
        }

        private void OnSelectDateTypeChanged()
        {
            // Every preset sets the end to the current UTC time and hides the pickers. They differ
            // only in how far back the start goes.
            var type = (DateType) Enum.Parse(typeof(DateType), _selectDateType);
            switch (type)
            {
                case DateType.All:
                    DateTimeTo = DateTime.UtcNow;
                    // "All" uses DateTime.MinValue as an open start, which always passes the
                    // start-before-end check.
                    DateTimeFrom = DateTime.MinValue;
                    ShowTimePicker = false;
                    break;

                case DateType.LastInOneMonth:
                    DateTimeTo = DateTime.UtcNow;
                    DateTimeFrom = DateTime.UtcNow - TimeSpan.FromDays(30);
                    ShowTimePicker = false;
                    break;

                case DateType.LastInOneWeek:
                    DateTimeTo = DateTime.UtcNow;
                    // Example: at 10:00 UTC on the 8th, a week back gives a start of 10:00 UTC on
                    // the 1st.
                    DateTimeFrom = DateTime.UtcNow - TimeSpan.FromDays(7);
                    ShowTimePicker = false;
                    break;

                case DateType.LastInTwentyFourHours:
                    DateTimeTo = DateTime.UtcNow;
                    DateTimeFrom = DateTime.UtcNow - TimeSpan.FromDays(1);
                    ShowTimePicker = false;
                    break;

                case DateType.CustomTimeRange:
                    DateTimeTo = DateTime.UtcNow;
                    // A custom range starts as the last day, with the pickers shown so the user
                    // can adjust both ends.
                    DateTimeFrom = DateTime.UtcNow - TimeSpan.FromDays(1);
                    ShowTimePicker = true;
                    break;
            }
        }

        private void OnDateRangeSelected(SelectDateArgs args)
        {
            DateRangeSelected?.Invoke(this, args);
        }

        private void OnConfirm(object obj)
        {
            var manager = AppManager.Instance.GetManager<IUIManager>();
            // The end is compared with the current UTC time, so picked values must be in UTC too.
            // A preset end read earlier always passes, because time has moved on since.
            if (DateTimeTo > DateTime.UtcNow)
            {
                manager.ShowHintMessage("EndTimeShouldbeLessThanCurrentTime");
                return;
            }

            // A start equal to the end is rejected, along with a start after the end.
            if (DateTimeFrom < DateTimeTo)
            {
                var args = new SelectDateArgs(DateTimeFrom, DateTimeTo);
                // The close is requested before the event fires, so handlers run after the page
                // has asked to close.
                OnClosedRequest();
                OnDateRangeSelected(args);
            }
            else
            {
                manager.ShowHintMessage("StartShouldbeLessThanEndtime");
            }
        }
    }
}
