/*
 * Edits a date/time element and holds the date entered for it. Changing the format recomputes
 * three flags. A format containing "mm" (minutes; Contains is case-sensitive, so month "MM" does
 * not count) makes the element real-time and read-only with ShowEnabled false; any other format
 * does the reverse. The entered date lives only in this view model and is copied into the optional
 * IElementValue on every change. That value is seeded from the IElementValue at construction.
 * Assigning a default tag other than ReportTime trims a minute format to a date-only one and sets
 * the flags for that tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class DateTimeViewModel : AbstractTextViewModel<IDateTimeElement>, IInputElementViewModel
    {
        /// <summary>
        /// Optional; when null, changes to Value stay inside this view model.
        /// </summary>
        readonly IElementValue _elementValue;

        public string DateTimeFormat { get => Element.DateTimeFormat; set {
                if (Element.DateTimeFormat != value)
                {
                    // Example: "yyyy-MM-dd HH:mm" contains "mm" and becomes real-time and
                    // read-only; "yyyy/MM/dd" has only "MM" and stays editable.
                    if (!string.IsNullOrEmpty(value) && value.Contains("mm"))
                    {
                        ShowEnabled = false;
                        IsReadOnly = true;
                        IsRealTime = true;
                    }
                    else
                    {
                        ShowEnabled = true;
                        IsReadOnly = false;
                        IsRealTime = false;
                    }
                        
                    IsChanged = true;
                    Element.DateTimeFormat = value;
                    // Raised even when a flag setter found nothing to change, so the view always
                    // re-reads all four.
                    OnPropertyChanged(() => IsReadOnly);
                    OnPropertyChanged(()=>IsRealTime);
                    OnPropertyChanged(()=> ShowEnabled);
                    OnPropertyChanged(()=> DateTimeFormat);
                }
            } }
        public bool IsRealTime { get => Element.IsRealTime; set {
                if (Element.IsRealTime != value)
                {
                    IsChanged = true;
                    Element.IsRealTime = value;
                    OnPropertyChanged(()=> IsRealTime);
                }
            } }

        private DateTime? _value;

        public DateTime? Value {
            get { return _value; }
            set
            {
                // Each distinct assignment, including null, marks the element changed and is
                // forwarded to _elementValue.
                if (_value != value)
                {
                    IsChanged = true;
                    _value = value;
                    _elementValue?.SetValue(_value);
                    OnPropertyChanged(()=>Value);
                }
            }
        }


        public bool IsReadOnly { get => Element.IsReadOnly; set { 
                if (Element.IsReadOnly != value)
                {
                    IsChanged = true;
                    Element.IsReadOnly = value;
                    OnPropertyChanged(()=>IsReadOnly);
                }
            } }
        /// <summary>
        /// Unlike the other flags, this setter does not set IsChanged.
        /// </summary>
        public bool ShowEnabled { get => Element.ShowEnabled;
            set { 
                if (Element.ShowEnabled != value)
                {
                    Element.ShowEnabled = value;
                    OnPropertyChanged(() => ShowEnabled);
                }
            } 
        }

        public IEnumerable<string> DateTimeFormats { get; }

        public DateTimeViewModel(IDateTimeElement element, IElementValue elementValue = null) : base(element)
        {
            // The first two choices contain minutes, so selecting either one through
            // DateTimeFormat makes the element real-time.
            DateTimeFormats = new List<string>()
            {
                "yyyy-MM-dd HH:mm",
                "yyyy年M月d日 HH:mm",
                "yyyy-MM-dd",
                "yyyy/MM/dd",
                "yyyy.MM.dd"
            };

            IsElementTagRequired = true;

            _elementValue = elementValue;
            if (_elementValue != null)
            {
                switch (elementValue)
                {
                    // Any other IElementValue type leaves Value null, though later assignments are
                    // still forwarded to it.
                    case DateTimeElementValue dateTimeValue:
                        _value = dateTimeValue.Value;
                        break;
                }
            }
        }

        public IElementValue GetElementValue()
        {
            return _elementValue;
        }

        public bool RequiredSettingFinished()
        {
            // True only when a tag or measure tag is set and a format has been chosen.
            return (this.Tag != null || this.MeasureTag != null) && !string.IsNullOrEmpty(this.DateTimeFormat);
        }

        protected override void OnElementTagChanged()
        {
            base.OnElementTagChanged();

            // Applies only when the element's tag has the Id of a default tag and is not
            // ReportTime.
            if (ElementTag.DefaultTags.Any(a => (Element.Tag != null && a.Id.Equals(Element.Tag.Id))
                && !Equals(Element.Tag, ElementTag.ReportTime)))
             {
                if (!string.IsNullOrEmpty(Element.DateTimeFormat) && Element.DateTimeFormat.Contains("mm"))
                {
                    // Written straight to the element, so the format setter's flag logic and
                    // IsChanged are skipped; the flags are set below instead.
                    Element.DateTimeFormat = "yyyy-MM-dd";
                    ShowEnabled = true;
                    OnPropertyChanged(() => DateTimeFormat);
                }

                // Exam date is fixed and read-only, birthday is editable, and every other default
                // tag is editable and real-time.
                if (Equals(Element.Tag, ElementTag.PatientExamDate))
                {
                    ShowEnabled = false;
                    IsRealTime = false;
                    IsReadOnly = true;
                }
                else if (Equals(Element.Tag, ElementTag.PatientBirthday))
                {
                    ShowEnabled = true;
                    IsRealTime = false;
                    IsReadOnly = false;
                }
                else
                {
                    ShowEnabled = true;
                    IsRealTime = true;
                    IsReadOnly = false;
                }

                OnPropertyChanged(()=> ShowEnabled);
             }
        }
    }
}
