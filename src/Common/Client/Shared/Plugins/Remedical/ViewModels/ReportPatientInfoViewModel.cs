/*
 * Builds the patient header for a report view. Each property stores a raw value and returns it
 * prefixed with its translated label, so bindings receive text ready to show. The constructor
 * fills these values from a ReportInfo and uses translated placeholder text for missing patient
 * details. Private helpers format the name, gender and exam date, and the name order depends on
 * the current language.
 */
using System.Windows;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ReportPatientInfoViewModel : ViewModel
    {
        private string _patientId;
        private string _patientName;
        private string _age;
        private string _gender;
        private string _examDate;
        private string _performingPhysician;
        private string _referringPhysician;
        private string _operatorPhysician;

        /// <summary>
        /// The getter prepends the translated "PatientID" label, so a stored "123" reads as that
        /// label followed by "123". An empty or null value shows the label alone. The setter
        /// compares the raw stored value, not the labelled text.
        /// </summary>
        public string PatientId
        {
            get { return TranslateHelper.Translate("PatientID")+_patientId; }
            set
            {
                if (_patientId == value)
                    return;
                _patientId = value;
                OnPropertyChanged(()=>PatientId);
            }
        }
        public string PatientName
        {
            get { return TranslateHelper.Translate("Name")+ _patientName; }
            set
            {
                if (_patientName == value)
                    return;
                _patientName = value;
                OnPropertyChanged(()=>PatientName);
            }
        }
        public string Age
        {
            get { return TranslateHelper.Translate("Age")+ _age; }
            set
            {
                if (_age == value)
                    return;
                _age = value;
                OnPropertyChanged(()=>Age);
            }
        }
        public string Gender
        {
            get { return TranslateHelper.Translate("Gender") + _gender; }
            set
            {
                if (_gender == value)
                    return;
                _gender = value;
                OnPropertyChanged(()=>Gender);
            }
        }
        public string ExamDate
        {
            get { return TranslateHelper.Translate("ExamDate") + _examDate; }
            set
            {
                if (_examDate == value)
                    return;
                _examDate = value;
                OnPropertyChanged(()=>ExamDate);
            }
        }
        public string PerformingPhysician
        {
            get { return TranslateHelper.Translate("PerformingPhysician") + _performingPhysician; }
            set
            {
                if (_performingPhysician == value)
                    return;
                _performingPhysician = value;
                OnPropertyChanged(()=>PerformingPhysician);
            }
        }
        public string ReferringPhysician
        {
            get { return TranslateHelper.Translate("ReferringPhysician") + _referringPhysician; }
            set
            {
                if (_referringPhysician == value)
                    return;
                _referringPhysician = value;
                OnPropertyChanged(() => ReferringPhysician);
            }
        }
        public string OperatorPhysician
        {
            get { return TranslateHelper.Translate("Operator") + _operatorPhysician; }
            set
            {
                if (_operatorPhysician == value)
                    return;
                _operatorPhysician = value;
                OnPropertyChanged(() => OperatorPhysician);
            }
        }

        /// <summary>
        /// A null report leaves every field null, so each property shows only its label. When
        /// PatientInfo is missing, the patient fields get empty text or the translated NoValue
        /// placeholder. The three physician fields are copied from the report in either case.
        /// </summary>
        public ReportPatientInfoViewModel(ReportInfo report)
        {
            if (report == null)
                return;
            if (report.PatientInfo != null)
            {
                PatientId = report.PatientInfo?.PatientId;
                PatientName = GetPatientName(report.PatientInfo?.FirstName, report.PatientInfo?.LastName);
                // Age and exam date come from the report itself rather than from PatientInfo. The
                // date is written as a four-digit year, month and day separated by slashes.
                Age = report.Age.ToString();
                Gender = GetGender(report.PatientInfo?.IsMale);
                ExamDate = report.ExamDate.ToString("yyyy/MM/dd");
            }
            else
            {
                PatientId = string.Empty;
                PatientName = TranslateHelper.Translate("NoValue");
                Age = string.Empty;
                Gender =TranslateHelper.Translate("NoValue");
                ExamDate = string.Empty;
            }
            ReferringPhysician = report.ReferringPhysician;
            PerformingPhysician = report.PerformingPhysician;
            OperatorPhysician = report.OperatorPhysician;
        }

        /// <summary>
        /// Returns NoValue only when both parts are blank. English puts the first name before the
        /// last name and every other language puts the last name first, both joined with no
        /// separator: first "A" and last "B" give "AB" in English and "BA" otherwise.
        /// </summary>
        private string GetPatientName(string firstName, string lastName)
        {
            if (string.IsNullOrWhiteSpace(firstName) && string.IsNullOrWhiteSpace(lastName))
                return TranslateHelper.Translate("NoValue");
            if (TranslateHelper.CurrentLanguage.Equals("English"))
                return $"{firstName}{lastName}";
            return $"{lastName}{firstName}";
        }

        /// <summary>
        /// No value gives NoValue, false gives Female and true gives Male, each as translated text.
        /// </summary>
        private string GetGender(bool? isMale)
        {
            if (!isMale.HasValue)
                return TranslateHelper.Translate("NoValue");
            return !isMale.Value ? TranslateHelper.Translate("Female") : TranslateHelper.Translate("Male");
        }

        /// <summary>
        /// 返回格式化后字符串
        /// </summary>
        /// <param name="name">资源文件中的名字</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        private string GetFormatedText(string name, string value)
        {
            // Builds the same label-plus-value text as the property getters: name "Age" with value
            // "30" returns the translated Age label followed by "30".
            name = TranslateHelper.Translate(name);
            return $"{name}{value}";
        }
    }
}
