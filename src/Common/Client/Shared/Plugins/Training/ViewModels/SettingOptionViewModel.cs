using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// An option over one parameter of the user's settings, named after the parameter. SaveValue
    /// writes the user's settings and keeps the value as the saved one.
    /// </summary>
    public abstract class SettingOptionViewModel : ViewModel, ISettingOptionViewModel
    {
        public bool AutoSave { get; set; }

        protected SettingOptionViewModel(string name)
        {
            Description = name;
        }

        public void SaveValue()
        {
            AppManager.Instance.GetManager<ISystemManager>().SaveUserCommonSetting();
            UpdateSavedValue();
        }

        public abstract void UpdateSavedValue();

        public abstract void SetToSavedValue();

        /// <summary>
        /// Call after the value changed: notifies it and, with AutoSave, saves it.
        /// </summary>
        protected void OnValueChanged()
        {
            OnPropertyChanged("Value");
            if (AutoSave)
            {
                SaveValue();
            }
        }
    }
}
