/*
 * Named display row for one patient attribute of any value type, used as an IShowDataContainer
 * entry in the patient page list. The page fills it as PatientInfoViewModel<string>.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    public class PatientInfoViewModel<T> : ViewModel, IPatientInfoViewModel, IShowDataContainer
    {
        #region private fields

        private T _value;
        private string _name;

        #endregion

        #region public properties

        /// <summary>
        /// Raises a change notification only when the name actually differs.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }

        public T Value
        {
            get => _value;
            // Unlike Name, this always raises a notification, even when the same value is assigned
            // again.
            set
            {
                _value = value;
                OnPropertyChanged(() => Value);
            }
        }

        public string Suffix { get; set; }

        public PatientInfoType PatientInfoType { get; set; }

        public PatientInfoViewModel(string name)
        {
            // Assigned through the property, so the first name follows the same notification path
            // as later renames.
            Name = name;
        }

        #endregion

        /// <summary>
        /// Returns Value boxed as object, so callers of the non-generic interface can read it
        /// without knowing T.
        /// </summary>
        public object GetValue()
        {
            return Value;
        }

        public string ImageTitle { get; set; }
    }
}
