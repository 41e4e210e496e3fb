/*
 * Shows and edits the signed-in account's profile. The constructor reads the account detail once
 * from the account manager, fills the gender labels and the country list, then copies the detail
 * into the bound properties and parses its stored region string. Country, province and city form a
 * cascade: setting a country reloads provinces or cities and picks the first entry, and setting a
 * province reloads cities. OnSave turns the selections back into a gender value and a
 * pipe-separated region string and sends them to the account manager. Avatar updates from the
 * manager change the picture until DoDispose unsubscribes.
 */
using System;
using System.Windows.Input;
using System.Linq;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;


namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    internal class MyInfoPageViewModel : BasePageViewModel, IMyInfoPageViewModel
    {
        #region Fields
        private readonly IAccountManager _accountManager;
        private readonly IUIManager _uiManager;
        /// <summary>
        /// Maps each gender value to its translated label. GenderTypes lists the labels for
        /// binding, and OnSave looks up the gender by its label, so the labels must stay distinct.
        /// </summary>
        private readonly IDictionary<GenderType, string> _genderDict;
        /// <summary>
        /// Read once in the constructor. When it is null the fields stay empty, OnSave returns at
        /// once, and OnChangeAvatar only shows a failure hint.
        /// </summary>
        private readonly AccountDetail _accountDetail;

        private string _userName;
        private bool _isFullNameVisible;
        private string _fullName;
        private byte[] _avatar;
        private string _nickname;
        private string _selectedGender;
        private string _selectedCountry;
        private string _selectedProvince;
        private string _selectedCity;
        private string _hospital;
        private string _department;
        /// <summary>
        /// True when the selected country is not China. OnSave uses it to choose between the two
        /// region string layouts.
        /// </summary>
        private bool _isForeign;
        #endregion

        #region Properties
        public string UserName 
        {
            get
            {
                return _userName;
            }
            set
            {
                if (_userName == value)
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public bool IsFullNameVisible
        {
            get
            {
                return _isFullNameVisible;
            }
            set
            {
                if (_isFullNameVisible != value)
                {
                    _isFullNameVisible = value;
                    OnPropertyChanged(nameof(IsFullNameVisible));
                }
            }
        }
        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                if (_fullName == value)
                {
                    return;
                }

                _fullName = value;
                OnPropertyChanged(nameof(FullName));
                // Recomputed on every change, so a full name of only spaces hides the full-name
                // row.
                IsFullNameVisible = !string.IsNullOrWhiteSpace(_fullName);
            }
        }

        public byte[] Avatar
        {
            get
            {
                return _avatar;
            }
            protected set
            {
                // Compares array references, not contents, so a new array with the same bytes
                // still raises the notification.
                if (_avatar == value)
                {
                    return;
                }

                _avatar = value;
                OnPropertyChanged(nameof(Avatar));
            }
        }
        public string NickName
        {
            get
            {
                return _nickname;
            }
            set
            {
                if (_nickname == value)
                {
                    return;
                }
                _nickname = value;
                OnPropertyChanged(nameof(NickName));
            }
        }

        public IList<string> GenderTypes { get; private set; }
        public string SelectedGender
        {
            get 
            {
                return _selectedGender;
            }
            set
            {
                if (_selectedGender == value)
                {
                    return;
                }
                _selectedGender = value;
                OnPropertyChanged(nameof(SelectedGender));
            }
        }

        public IList<string> Provinces { get; private set; } 
        public IList<string> Cities { get; private set; } 
        public IList<string> Countries { get; private set; }

        public string SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                if (_selectedCountry == value)
                {
                    return;
                }

                // A null or empty value is ignored and the previous country stays selected, so the
                // cascade below never runs with an empty country.
                if (!string.IsNullOrEmpty(value)) //Note: Clear action will give you empty.
                {
                    _selectedCountry = value;
                    OnPropertyChanged(nameof(SelectedCountry));

                    // Runs after the notification so the province and city lists are rebuilt for
                    // the new country.
                    OnSelectedcoutryChanged();
                }
            }
        }

        public string SelectedProvince
        {
            get
            {
                return _selectedProvince;
            }
            set
            {
                if (_selectedProvince == value)
                {
                    return;
                }

                // Same rule as SelectedCountry: a null or empty value keeps the old province and
                // skips the city reload.
                if (!string.IsNullOrEmpty(value))
                {
                    _selectedProvince = value;
                    OnPropertyChanged(nameof(SelectedProvince));

                    OnSelectedprovinceChanged();
                }
            }
        }

        public string SelectedCity
        {
            get
            {
                return _selectedCity;
            }
            set
            {
                if (_selectedCity == value)
                {
                    return;
                }

                // A null from FirstOrDefault on an empty city list is ignored here, so the
                // previous city stays selected.
                if (!string.IsNullOrEmpty(value))
                {
                    _selectedCity = value;
                    OnPropertyChanged(nameof(SelectedCity));
                }
            }
        }

        public string Hospital
        {
            get
            {
                return _hospital;
            }
            set
            {
                if (_hospital == value)
                {
                    return;
                }
                _hospital = value;
                OnPropertyChanged(nameof(Hospital));
            }
        }

        public string Department
        {
            get
            {
                return _department;
            }
            set
            {
                if (_department == value)
                {
                    return;
                }
                _department = value;
                OnPropertyChanged(nameof(Department));
            }
        }

        public bool IsForeign 
        {
            get
            {
                return _isForeign;
            }
            set
            {
                if (_isForeign != value)
                {
                    _isForeign = value;
                    OnPropertyChanged(nameof(IsForeign));
                }
            }
        }
        #endregion

        public ICommand OkCommand { get; }
        public ICommand ChangeAvatarCommand { get; }

        public MyInfoPageViewModel()
        {
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            _accountDetail = _accountManager.CurrentAccountDetail;

            // Must exist before Initialize, which fills it and derives GenderTypes and
            // SelectedGender from it.
            _genderDict = new Dictionary<GenderType, string>();
            OkCommand = new RelayCommand(OnSave);
            ChangeAvatarCommand = new RelayCommand(OnChangeAvatar);

            Initialize();
            // DoDispose removes this handler so the manager no longer holds a reference to the
            // page.
            _accountManager.AccountDetailUpdated += OnAccountDetailUpdated;
        }

        protected override void DoDispose()
        {
            // Without this the manager's event keeps the disposed page alive and keeps updating
            // its Avatar.
            _accountManager.AccountDetailUpdated -= OnAccountDetailUpdated;
            base.DoDispose();
        }

        #region Private Method
        private void Initialize()
        {
            InitializeGenderDictionary();
            InitializeGenderTypes();

            // The lists are created before the null check, so bindings get empty lists even when
            // there is no account detail.
            Countries = RegionHelper.GetCountryNames().ToList();
            Provinces = new List<string>();
            Cities = new List<string>();

            if (_accountDetail == null)
            {
                return;
            }

            UserName = _accountDetail.Name;
            FullName = _accountDetail.FullName;
            SetUserAvatar(_accountDetail.SmallAvatar);
            NickName = _accountDetail.NickName;
            Hospital = _accountDetail.Hospital;
            Department = _accountDetail.Department;
            // The label comes from translating the enum name, which gives the same string the
            // dictionary holds for that key. Any gender value outside the three known ones shows
            // the Unassigned label.
            SelectedGender = _genderDict.ContainsKey(_accountDetail.GenderType)
                ? TranslateHelper.Translate(_accountDetail.GenderType.ToString())
                : TranslateHelper.Translate(GenderType.Unassigned.ToString());
            // Must run after Countries is set, because it only selects a country found in that
            // list.
            InitializeRegion(_accountDetail.Region);
        }

        private void InitializeGenderDictionary()
        {
            // The labels come from translating the enum names. Initialize and OnSave compare
            // against these same strings.
            _genderDict.Add(GenderType.Unassigned, TranslateHelper.Translate(GenderType.Unassigned.ToString()));
            _genderDict.Add(GenderType.Male, TranslateHelper.Translate(GenderType.Male.ToString()));
            _genderDict.Add(GenderType.Female, TranslateHelper.Translate(GenderType.Female.ToString()));
        }

        private void InitializeGenderTypes()
        {
            GenderTypes = new List<string>();
            foreach (var gent in _genderDict.Values)
            {
                GenderTypes.Add(gent);
            }
        }

        /// <summary>
        /// Parses a region stored as country|province|city. "A|B|C" splits into three parts, and
        /// "A||C", as OnSave writes it for a foreign country, also gives three parts with an empty
        /// middle. A region without a pipe, or with a part count other than three, selects the
        /// first country. A country not in Countries leaves nothing selected.
        /// </summary>
        private void InitializeRegion(string region)
        {
            if (!string.IsNullOrEmpty(region) && region.Contains("|"))
            {
                var items = region.Split(new[] { "|" }, StringSplitOptions.None);
                if (items.Length == 3)
                {
                    var countryName = RegionHelper.GetCountryName(items[0]);
                    if (Countries.Contains(countryName))
                    {
                        // Setting the country first runs the cascade, which fills Provinces and
                        // Cities and selects their first entries. The lines below then replace
                        // those defaults with the stored values.
                        SelectedCountry = countryName;
                        if (_selectedCountry == "中国" || _selectedCountry == "China")
                        {
                            // Chinese entries store a province key and a city key. The city name
                            // is looked up from both keys together.
                            var provinceName = RegionHelper.GetChinaProvinceName(items[1]);
                            SelectedProvince = provinceName;
                            var cityName = RegionHelper.GetChinaCityName(items[1], items[2]);
                            SelectedCity = cityName;
                        }
                        else
                        {
                            // Other countries resolve the city from the country part and the third
                            // part. The empty middle part is not read.
                            var cityName = RegionHelper.GetOtherCountryCityName(items[0], items[2]);
                            SelectedCity = cityName;
                        }
                    }
                }
                else
                {
                    SelectedCountry = Countries.FirstOrDefault();
                }
            }
            else
            {
                SelectedCountry = Countries.FirstOrDefault();
            }
        }

        /// <summary>
        /// For China, reloads Provinces, and setting SelectedProvince then reloads Cities. For any
        /// other country, loads that country's cities directly and sets IsForeign.
        /// </summary>
        private void OnSelectedcoutryChanged()
        {
            if (!string.IsNullOrEmpty(_selectedCountry))
            {
                if (_selectedCountry == "中国" || _selectedCountry == "China")
                {
                    Provinces = RegionHelper.GetChinaProvinces().ToList();
                    // Provinces has a plain auto-property setter with no notification, so the new
                    // list is announced here.
                    OnPropertyChanged(() => Provinces);
                    SelectedProvince = Provinces.FirstOrDefault();
                    IsForeign = false;
                }
                else
                {
                    Cities = RegionHelper.GetOtherCountryCities(_selectedCountry).ToList();
                    OnPropertyChanged(() => Cities);
                    // Written to the field because the SelectedProvince setter ignores empty
                    // strings. No change notification is raised for it.
                    _selectedProvince = string.Empty;
                    SelectedCity = Cities.FirstOrDefault();
                    IsForeign = true;
                }
            }
            else
            {
                Provinces.Clear();
                Cities.Clear();
                SelectedCity = string.Empty;
                SelectedProvince = string.Empty;
            }
        }

        private void OnSelectedprovinceChanged()
        {
            if (!string.IsNullOrEmpty(_selectedProvince))
            {
                // The list is replaced, not modified, so the new instance is announced explicitly
                // before the first city is selected.
                Cities = RegionHelper.GetChinaCities(_selectedProvince).ToList();
                OnPropertyChanged(() => Cities);
                SelectedCity = Cities.FirstOrDefault();
            }
            else
            {
                Cities.Clear();
                SelectedCity = string.Empty;
            }
        }

        private void SetUserAvatar(byte[] smallAvatar)
        {
            // A null or empty small avatar falls back to the default user picture.
            if (smallAvatar == null || smallAvatar.Length == 0)
            {
                Avatar = LoadImageHelper.LoadDefaultUserAvatar();
            }
            else
            {
                Avatar = smallAvatar;
            }
        }
        #endregion

        #region Command Execute
        /// <summary>
        /// Builds the request from the current selections, marks the page busy, and closes the page
        /// only when the account manager reports success. The finally clears IsBusy on every exit,
        /// including the early return and an exception from the call.
        /// </summary>
        private async void OnSave()
        {
            try
            {
                if (_accountDetail == null)
                {
                    return;
                }
                // Looks up the gender by its label. If no label matches, FirstOrDefault yields an
                // empty pair whose Key is the default value of GenderType.
                var genderType = _genderDict.FirstOrDefault(g => string.Equals(g.Value, _selectedGender)).Key;
                string region;
                // Foreign regions leave the middle part empty, so country key K and city result C
                // give "K||C". Chinese regions fill all three parts with keys. InitializeRegion
                // parses both forms back.
                if (_isForeign)
                {
                     region = string.Format("{0}|", RegionHelper.GetCountryKey(_selectedCountry))
                        + string.Format("|{0}", RegionHelper.GetOtherCountryCityName(_selectedCountry, _selectedCity));
                }
                else
                {
                    region = string.Format("{0}|{1}", RegionHelper.GetCountryKey(_selectedCountry), RegionHelper.GetChinaProvinceKey(_selectedProvince))
                                        + string.Format("|{0}", RegionHelper.GetChinaCityKey(_selectedProvince, _selectedCity));
                }

                IsBusy = true;
                // Only nickname, gender, region, hospital and department are sent. UserName and
                // FullName are shown but not saved here.
                if (await _accountManager.ChangeAccountInfoAsync(NickName, genderType, region, Hospital, Department))
                {
                    _uiManager.ShowHintMessage("AlterUserInfoSueccess");
                    OnClosedRequest();
                }
                else
                {
                    _uiManager.ShowHintMessage("AlterUserInfoFail");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Opens the avatar editing page with the account's avatar token and current small avatar.
        /// Without an account detail it shows a failure hint instead.
        /// </summary>
        private async void OnChangeAvatar()
        {
            if(_accountDetail == null)
            {
                _uiManager.ShowHintMessage("Fail");
                return;
            }

            await _uiManager.ShowPageAsync<IAlterAvatarPageViewModel>(new AlterAvatarPageViewMode(_accountDetail.AvatarImageToken, _accountDetail.SmallAvatar));
        }

        /// <summary>
        /// Applies only a SmallAvatar item. Other items in the same event are ignored by this page,
        /// and an event without that item leaves the picture unchanged.
        /// </summary>
        private void OnAccountDetailUpdated(object sender, AccountDetailUpdatedArgs e)
        {
            var changedItem = e.Items.FirstOrDefault(t => t.AccountItemType == AccountItemType.SmallAvatar);
            if (changedItem != null)
            {
                Avatar = changedItem.GetValue<byte[]>();
            }
        }
        #endregion
    }
}
