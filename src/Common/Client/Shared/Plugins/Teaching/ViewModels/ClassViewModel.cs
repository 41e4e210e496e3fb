/*
 * Wraps one ClassInfo record for display, copying its Id and Name when constructed; only Name
 * raises change notifications, and only when the value actually differs.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ClassViewModel:ViewModel
    {
        private string _name;

        public string Id { set; get; }
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }
        public ButtonCommand EnterClassCommand { set; get; }

        /// <summary>
        /// record must be non-null, because its fields are read directly.
        /// </summary>
        public ClassViewModel(ClassInfo record)
        {
            Id = record.Id;
            Name = record.Name;
            EnterClassCommand = new ButtonCommand(OnEnterClass);
        }

        private void OnEnterClass(object obj)
        {
        }
    }
}
