/*
 * List item holding a fixed key and a changeable value. The key is passed through TranslateHelper
 * on every read of Key, and setting Value always raises a change notification.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// app信息的item
    /// </summary>
    public class KeyValueItemViewModel : ViewModel
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public KeyValueItemViewModel(string key, string value)
        {
            _key = key;
            Value = value;
        }

        /// <summary>
        /// Translation runs on each read; the stored key itself is never changed after
        /// construction.
        /// </summary>
        public string Key => $@"{TranslateHelper.Translate(_key)}";

        public string Value
        {
            get { return _value; }

            set
            {
                _value = value;
                // Raised on every assignment, even when the new value equals the old one.
                OnPropertyChanged("Value");
            }
        }

        private string _value;
        private readonly string _key;


    }
}
