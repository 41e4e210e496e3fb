/*
 * Abstract base for a contact or group address shown in a list, wrapping an address of type T with
 * an icon, a display name, a one-letter catalog and a checked flag. Setting DisplayName runs the
 * name through PinYinConverter, keeps the result as DisplayPinYinName and sets DisplayCatalog from
 * its first character, falling back to "#". Checked can be set directly, toggled by CheckedCommand
 * or cleared by UnCheckedCommand, and turning it on is vetoed when the optional check function
 * returns false. Subclasses set Icon and DisplayName in their constructors and implement
 * OnTouchCommandExecute for taps.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;
using Alsaren.miviVel.Common.Utilities;
using IAddress = Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.IAddress;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    ///     联系人地址类
    /// </summary>
    public abstract class AddressViewModelBase<T> : ViewModel, IAddressViewModel
        where T : IAddress
    {
        #region data

        /// <summary>
        /// Optional gate consulted only when Checked is set to true; when null, every check is
        /// accepted.
        /// </summary>
        private readonly Func<bool> _checkFunc;

        private byte[] _icon;

        /// <summary>
        ///     显示拼音名称
        /// </summary>
        private string _displayPinYinName;

        /// <summary>
        ///     显示分类名
        /// </summary>
        private string _displayCatalog;

        /// <summary>
        ///     显示名称
        /// </summary>
        private string _displayName;

        /// <summary>
        ///     checked
        /// </summary>
        private bool _checked;

        /// <summary>
        ///     分类名匹配规则
        /// </summary>
        private Regex _displayCatalogReg = new Regex("^[A-Za-z]+$");

        #endregion

        #region command

        /// <summary>
        ///     打开chat的command
        /// </summary>
        public ButtonCommand TouchCommand { get; }

        #endregion

        #region property

        /// <summary>
        ///     图标
        /// </summary>
        public byte[] Icon
        {
            get { return _icon; }
            protected set
            {
                // Compares array references, so a new array holding the same bytes still replaces
                // the icon and raises a notification.
                if (_icon == value) return;
                _icon = value;
                OnPropertyChanged(() => Icon);
            }
        }

        /// <summary>
        ///     特殊显示分类名
        /// </summary>
        public string SpecialDisplayCatalog => "#";

        /// <summary>
        ///     显示名称
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // There is no equality check, so every assignment re-runs the conversion and
                // raises notifications, even for the same name.
                _displayName = value;
                try
                {
                    // The converted string becomes DisplayPinYinName, which has no change
                    // notification of its own; bindings see it change only through the DisplayName
                    // notification below.
                    _displayPinYinName = PinYinConverter.Get(_displayName);
                    if (!string.IsNullOrEmpty(_displayPinYinName))
                    {
                        // Substring is safe because the string was just checked to be non-empty;
                        // only its first character is used, upper-cased.
                        var displayCatalog = _displayPinYinName.Substring(0, 1).ToUpper();
                        // The regex accepts only ASCII letters, so a result starting with "z"
                        // gives catalog "Z", while one starting with "3" or any non-Latin
                        // character gives "#".
                        DisplayCatalog = _displayCatalogReg.IsMatch(displayCatalog) ? displayCatalog : SpecialDisplayCatalog;
                    }
                    else
                    {
                        DisplayCatalog = SpecialDisplayCatalog;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"changed display name and  PinYinConverter error:{ex}");
                    // On any conversion failure the raw display name is used for DisplayPinYinName
                    // and the item is put under "#".
                    _displayPinYinName = _displayName;
                    DisplayCatalog = SpecialDisplayCatalog;
                }
                OnPropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        ///     显示拼音名称
        /// </summary>
        public string DisplayPinYinName => _displayPinYinName;

        /// <summary>
        ///     显示分类名
        /// </summary>
        public string DisplayCatalog
        {
            get { return _displayCatalog; }
            protected set
            {
                _displayCatalog = value;
                OnPropertyChanged(() => DisplayCatalog);
            }
        }

        /// <summary>
        ///     账号唯一Id
        /// </summary>
        public string Id => Address.Id;

        /// <summary>
        ///     账号名称
        /// </summary>
        public string Name => Address?.DisplayName;

        /// <summary>
        /// Fixed at construction; Id reads Address.Id without a null check, while Name uses a
        /// null-conditional read.
        /// </summary>
        public T Address { get; }

        /// <summary>
        ///     checked
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // A veto from the gate still raises PropertyChanged, so a bound toggle
                // that already flipped itself is told to revert.
                if (value && _checkFunc != null && !_checkFunc.Invoke())
                {
                    OnPropertyChanged(() => Checked);
                    return;
                }
                _checked = value;
                OnPropertyChanged(() => Checked);
            }
        }

        public ICommand CheckedCommand { get; }
        public ICommand UnCheckedCommand { get; }

        /// <summary>
        ///     已被添加到选择列表里面
        /// </summary>
        public bool HasBeenAdded { get; set; }

        /// <summary>
        ///     联系人在新建讨论组中，是否属于分组
        /// </summary>
        public bool HasGroup { get; set; }

        #endregion

        #region methods

        /// <summary>
        ///     构造函数
        /// </summary>
        protected AddressViewModelBase(T address, Func<bool> checkFunc = null)
        {
            _checkFunc = checkFunc;
            Address = address;
            TouchCommand = new ButtonCommand(OnTouchCommandExecute);
            CheckedCommand = new RelayCommand(OnCheckedCommandExecute);
            // Clearing goes through the setter, which never vetoes a false value.
            UnCheckedCommand = new RelayCommand(() => { Checked = false; });
        }

        /// <summary>
        ///     点击打开chat的command
        /// </summary>
        protected abstract void OnTouchCommandExecute(object obj);

        /// <summary>
        ///     切换选中状态
        /// </summary>
        private void OnCheckedCommandExecute()
        {
            // Toggling through the setter means a change from false to true is still subject to
            // the gate.
            Checked = !Checked;
        }

        /// <summary>
        ///     获取地址
        /// </summary>
        public IAddress GetAddress()
        {
            // Returns the same Address object, exposed through the non-generic interface.
            return Address;
        }

        #endregion
    }
}
