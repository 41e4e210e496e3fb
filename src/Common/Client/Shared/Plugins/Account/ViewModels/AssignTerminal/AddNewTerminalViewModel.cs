/*
 * Drives a modal page that adds a terminal to the signed-in account, either by unique id (the
 * default submit path) or, after switching to the older flow, by terminal name and password,
 * creating the terminal on the server when that name is not found. Property setters chain
 * together: picking a country fills the provinces or cities, a province fills its cities, and a
 * city either loads organizations right away (PC login) or marks the region as changed so the
 * organization picker refetches on demand (mobile login). Setting a non-empty terminal name starts
 * an existence search that updates TerminalIsExsit, and in the older flow submit uses that flag to
 * choose between assigning by name and creating. Account manager events drive the busy state and
 * capture the HD cover bytes, and DoDispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal
{
    public class AddNewTerminalViewModel : ModalPageViewModel, IAddNewTerminalViewModel
    {
        private readonly IAccountManager _accountManager;

        private readonly IUIManager _uiManager;

        private readonly IPlatformManager _platformManager;

        private string _terminalUniqueId;

        private string _terminalName;

        /// <summary>
        /// When true, submit uses the name/password flow instead of the unique-id flow; only
        /// OnSwitchToOldAssignTerminal sets it to true.
        /// </summary>
        private bool _useOldAssignTerminalSulotion;

        private string _terminalModel;

        private string _password;

        private string _repeatPassword;

        private string _organizationDispalyName;

        private string _selectedProvince;

        private string _selectedCity;

        private string _terminalDescription;

        /// <summary>
        /// HD cover bytes taken from the account manager's cover event when that event carries no
        /// recommended poster name; sent as the original image when a terminal is created with an
        /// edited cover.
        /// </summary>
        private byte[] _originalCoverImage;

        private bool _isPasswordVisible;

        private TeminalImageViewModel _terminalImage;

        /// <summary>
        /// Written by the constructor and by OnSearch; in the older flow it decides whether submit
        /// assigns an existing terminal or creates a new one.
        /// </summary>
        private bool _terminalIsExsit;

        private bool _isAlsaren;

        /// <summary>
        /// The last organization picker opened; kept so its OrganizationSelected handler can be
        /// detached before a new picker is created.
        /// </summary>
        private SelectOrganizationPageViewModel _selectOrganizationViewModel;

        /// <summary>
        /// Backing field of SelectedOrganization; OnOrganizationSelected writes it directly, and
        /// creation reads Id, OrganizationName and Description from it.
        /// </summary>
        private OrganizationInfo _organizationInfo;

        private bool _supportLive;

        /// <summary>
        /// Set when the city changes on a mobile login; it makes OnSelectOrganizationCommand
        /// refetch the organization list once and is cleared only after a fetch succeeds.
        /// </summary>
        private bool _isRegionChanged;

        /// <summary>
        /// Organization list handed to the mobile picker page, kept apart from OrganizationList,
        /// which the PC path fills.
        /// </summary>
        private List<OrganizationInfo> _organizations;

        private string _selectedCountry;

        private bool _isForeign;

        /// <summary>
        /// True after a unique-id assign reported that no such terminal exists.
        /// </summary>
        private bool _terminalUniqueIdNotExist;

        public string TerminalUniqueId
        {
            get => _terminalUniqueId;
            set
            {
                if (_terminalUniqueId != value)
                {
                    _terminalUniqueId = value;
                    this.OnPropertyChanged(() => TerminalUniqueId);
                    // Editing the id clears the not-found flag, so the flag only ever describes
                    // the id that was last submitted.
                    TerminalUniquedIdNotExist = false;
                }
            }
        }

        public bool TerminalUniquedIdNotExist
        {
            get => _terminalUniqueIdNotExist;
            set
            {
                if (_terminalUniqueIdNotExist != value)
                {
                    _terminalUniqueIdNotExist = value;
                    this.OnPropertyChanged(() => TerminalUniquedIdNotExist);
                }
            }
        }

        public bool UseOldAssignTerminalSulotion
        {
            get => _useOldAssignTerminalSulotion;
            set
            {
                if (_useOldAssignTerminalSulotion != value)
                {
                    _useOldAssignTerminalSulotion = value;
                    this.OnPropertyChanged(() => UseOldAssignTerminalSulotion);
                }
            }
        }

        public string TerminalName
        {
            get => _terminalName;
            set
            {
                if (_terminalName != value)
                {
                    _terminalName = value;
                    this.OnPropertyChanged(() => TerminalName);
                    // Any non-empty new name starts an existence check; this also happens in the
                    // constructor and when switching to the older flow.
                    if (!string.IsNullOrEmpty(_terminalName))
                    {
                        OnSearch(null);
                    }
                }
            }
        }

        public string TerminalModel
        {
            get => _terminalModel;
            set
            {
                if (_terminalModel != value)
                {
                    _terminalModel = value;
                    OnPropertyChanged("TerminalModel");
                }
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                if (_repeatPassword != value)
                {
                    _repeatPassword = value;
                    OnPropertyChanged("RepeatPassword");
                }
            }
        }

        public string OrganizationDispalyName
        {
            get => _organizationDispalyName;
            set
            {
                if (_organizationDispalyName != value)
                {
                    _organizationDispalyName = value;
                    OnPropertyChanged("OrganizationDispalyName");
                }
            }
        }


        public string SelectedProvince
        {
            get => _selectedProvince;
            set
            {
                // Null or empty values are ignored and the current province is kept; a new
                // non-empty value reloads the city list.
                if (_selectedProvince != value && !string.IsNullOrEmpty(value))
                {
                    _selectedProvince = value;
                    OnPropertyChanged("SelectedProvince");
                    OnSelectedprovinceChanged();
                }
            }
        }

        public string SelectedCity
        {
            get => _selectedCity;
            set
            {
                if (_selectedCity != value && !string.IsNullOrEmpty(value))
                {
                    _selectedCity = value;
                    OnPropertyChanged("SelectedCity");
                    // On a PC login organizations load at once for the new region; on a mobile
                    // login loading waits for the picker command and only the prompt text resets.
                    // Any other login source does neither.
                    LoginSource loginSource = _platformManager.LoginSource;
                    if (loginSource == LoginSource.PersonalComputer)
                    {
                        LoadOrganizationList(_selectedCountry, _selectedProvince, _selectedCity);
                    }
                    if (loginSource == LoginSource.MobileDevice)
                    {
                        _isRegionChanged = true;
                        OnSelectedCityChanged();
                    }
                }
            }
        }

        public string TerminalDescription
        {
            get => _terminalDescription;
            set
            {
                if (_terminalDescription != value)
                {
                    _terminalDescription = value;
                    OnPropertyChanged("TerminalDescription");
                }
            }
        }

        public bool IsPasswordVisible
        {
            get => _isPasswordVisible;
            set
            {
                if (_isPasswordVisible != value)
                {
                    _isPasswordVisible = value;
                    OnPropertyChanged("IsPasswordVisible");
                }
            }
        }

        public TeminalImageViewModel TerminalImage
        {
            get => _terminalImage;
            set
            {
                // There is no equality check, so every assignment raises a change notification.
                _terminalImage = value;
                OnPropertyChanged("TerminalImage");
            }
        }

        public bool TerminalIsExsit
        {
            get => _terminalIsExsit;
            set
            {
                if (_terminalIsExsit != value)
                {
                    _terminalIsExsit = value;
                    OnPropertyChanged("TerminalIsExsit");
                }
            }
        }

        public bool IsAlsaren
        {
            get => _isAlsaren;
            set
            {
                // There is no equality check, so every assignment raises a change notification.
                _isAlsaren = value;
                OnPropertyChanged("IsAlsaren");
            }
        }

        public bool SupportLive
        {
            get => _supportLive;
            set
            {
                if (_supportLive != value)
                {
                    _supportLive = value;
                    OnPropertyChanged("SupportLive");
                }
            }
        }

        public bool IsForeign
        {
            get => _isForeign;
            set
            {
                if (_isForeign != value)
                {
                    _isForeign = value;
                    OnPropertyChanged("IsForeign");
                }
            }
        }

        public ButtonCommand PasswordVisibleCommand { get; }

        public IList<string> Countries { get; private set; }

        public IList<string> Provinces { get; private set; }

        public IList<string> Cities { get; private set; }

        public ButtonCommand SelectOrganizationCommand { get; }

        public ButtonCommand SearchCommand { get; }

        public ICommand CheckedCommand { get; }

        /// <summary>
        /// LoadOrganizationList replaces this collection with a new instance and raises a
        /// notification for the property, while AddNewOrganization adds to the current instance.
        /// </summary>
        public ObservableCollection<OrganizationInfo> OrganizationList { get; private set; }

        public OrganizationInfo SelectedOrganization
        {
            get => _organizationInfo;
            set
            {
                if (_organizationInfo != value)
                {
                    _organizationInfo = value;
                    // The display name follows the selection; a null selection shows an empty
                    // string rather than the translated prompt.
                    OrganizationDispalyName = _organizationInfo == null ? string.Empty : _organizationInfo.DisplayName;
                    this.OnPropertyChanged(() => SelectedOrganization);
                }
            }
        }

        public string SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                if (_selectedCountry != value && !string.IsNullOrEmpty(value))
                {
                    _selectedCountry = value;
                    OnPropertyChanged("SelectedCountry");
                    // A new country restarts the region cascade: it refills the provinces or
                    // cities and selects their first entries.
                    OnSelectedcoutryChanged();
                }
            }
        }

        public ButtonCommand SwitchToOldAssignTerminalCommand { get; }

        public AddNewTerminalViewModel(string terminalName, bool isAlsaren, bool terminalExist)
        {
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            // These subscriptions are removed in DoDispose, and until then the account manager
            // holds a reference to this view model.
            _accountManager.RequestFinished += OnRequestFinished;
            _accountManager.TermianlCoverChanged += TermianlCoverChanged;
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            PasswordVisibleCommand = new ButtonCommand(OnPasswordVisible, "", null);
            SelectOrganizationCommand = new ButtonCommand(OnSelectOrganizationCommand, "", null);
            SearchCommand = new ButtonCommand(OnSearch, "", null);
            CheckedCommand = new ButtonCommand(OnChecked, "", null);
            // Stays hidden until a unique-id assign returns TerminalNotExist.
            SwitchToOldAssignTerminalCommand = new ButtonCommand(OnSwitchToOldAssignTerminal, "OldVersion", null)
            {
                IsVisible = false,
            };
            // The name is set before the existence flag, so a search started by the name setter
            // can later overwrite the terminalExist argument; for example, a search that finishes
            // with NotExist turns a passed true into false. Init runs last, after the managers are
            // in place.
            TerminalName = terminalName;
            TerminalIsExsit = terminalExist;
            IsAlsaren = isAlsaren;
            Init();
        }

        /// <summary>
        /// Copying the unique id into the name field triggers an existence search for that text, so
        /// the next submit can assign or create by name.
        /// </summary>
        private void OnSwitchToOldAssignTerminal(object obj)
        {
            TerminalUniquedIdNotExist = false;
            UseOldAssignTerminalSulotion = true;
            TerminalName = TerminalUniqueId;
        }

        /// <summary>
        /// In the older flow an existing terminal is assigned by name and password, and otherwise a
        /// new terminal is created; without the older flow only the unique-id assign runs.
        /// </summary>
        protected override void OnExecuteSubmitCommand(object o)
        {
            if (UseOldAssignTerminalSulotion)
            {
                if (TerminalIsExsit)
                {
                    OnAssignTerminalByTerminalName();
                    return;
                }
                OnCreateTermianl();
            }
            else
            {
                OnAssignTerminal();
            }
        }

        /// <summary>
        /// The event's flag is inverted into IsBusy: true clears the busy state and false sets it.
        /// </summary>
        private void OnRequestFinished(object sender, bool e)
        {
            IsBusy = !e;
        }

        /// <summary>
        /// Being async void, it catches and logs its own exceptions, and finally clears busy on
        /// every path, including the empty-id hint.
        /// </summary>
        private async void OnAssignTerminal()
        {
            try
            {
                if (string.IsNullOrEmpty(TerminalUniqueId))
                {
                    _uiManager.ShowHintMessage("EnterTerminalUniqueId");
                }
                else
                {
                    IsBusy = true;
                    AssignTerminalResult assignTerminalResult = await _accountManager.AssignTerminalByUniqueIdAsync(TerminalUniqueId);
                    // Only Success closes the page, and it opens the settings page for the same id
                    // when the result allows editing. TerminalNotExist flags the id and reveals
                    // the older-flow button, and any result not listed shows the timeout hint.
                    switch (assignTerminalResult.Result)
                    {
                        case AssignResult.Success:
                            _uiManager.ShowHintMessage("AssignTerminalSuccess");
                            OnClosedRequest();
                            if (assignTerminalResult.CanEditInfo)
                            {
                                await _uiManager.ShowPageAsync<ITerminalSettingPageViewModel>(new TerminalSettingPageViewModel(TerminalUniqueId), false, true, null);
                            }
                            break;
                        case AssignResult.TerminalNotExist:
                            TerminalUniquedIdNotExist = true;
                            SwitchToOldAssignTerminalCommand.IsVisible = true;
                            break;
                        case AssignResult.Fail:
                            _uiManager.ShowHintMessage("AssignTerminalFail");
                            break;
                        case AssignResult.TerminalExist:
                            _uiManager.ShowHintMessage("ExistInTerminalList");
                            break;
                        default:
                            _uiManager.ShowHintMessage("RequestTimeOut");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Assign terminal Failed, ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool CheckAssignTerminal()
        {
            // The match ignores case through ToLower on both sides, so a name "Lab-01" matches an
            // account terminal named "lab-01"; any match returns true.
            var items = _accountManager.Terminals.ToList<TerminalInfo>().Find(x => x.Name.ToLower() == TerminalName.ToLower());
            return (items != null) ? true : false;
        }

        private void Init()
        {
            // The collection must exist before the country cascade below, because on a PC login
            // choosing the first city already loads organizations into it.
            OrganizationList = new ObservableCollection<OrganizationInfo>();
            Countries = RegionHelper.GetCountryNames().ToList<string>();
            // Choosing the first country starts the cascade to provinces or cities and then to the
            // first city; the notification for Countries is raised after that cascade.
            SelectedCountry = Countries.FirstOrDefault<string>();
            this.OnPropertyChanged(() => Countries);
            IsPasswordVisible = true;
            TerminalImage = new TeminalImageViewModel();
            // CheckOrganization treats this prompt text as "no organization chosen".
            OrganizationDispalyName = TranslateHelper.Translate("SelectOrganization");
        }

        private void TermianlCoverChanged(object sender, TerminalCoverIamgeChangedArgs e)
        {
            // Only events without a recommended poster name are used, and only HD items are kept;
            // when several HD items arrive, the last one wins.
            if (string.IsNullOrEmpty(e.RecommendedPosterName))
            {
                foreach (TerminalCoverImageItem item in e.Items)
                {
                    CoverIamgeType iamgeType = item.IamgeType;
                    switch (iamgeType)
                    {
                        case CoverIamgeType.HD:
                            _originalCoverImage = item.ImageData;
                            break;
                    }
                }
            }
        }

        private void OnChecked(object obj)
        {
            SupportLive = !SupportLive;
        }

        private void OnOrganizationSelected(object sender, OrganizationInfo organizationInfo)
        {
            // Writing the backing field skips the SelectedOrganization notification, so only the
            // display name is updated.
            _organizationInfo = organizationInfo;
            // An organization with an empty Id replaces any earlier empty-Id entry, so the picker
            // list holds at most one such entry when it is reopened.
            if (string.IsNullOrEmpty(organizationInfo.Id))
            {
                _organizations.RemoveAll(x => string.IsNullOrEmpty(x.Id));
                _organizations.Add(organizationInfo);
            }
            OrganizationDispalyName = _organizationInfo.DisplayName;
        }

        private async void OnSelectOrganizationCommand(object obj)
        {
            // Nothing happens until both a country and a city are set.
            if (!string.IsNullOrEmpty(_selectedCountry) && !string.IsNullOrEmpty(_selectedCity))
            {
                if (_isRegionChanged)
                {
                    try
                    {
                        IsBusy = true;
                        _organizations = (await _accountManager.GetOrganizationInfosAsync(_selectedCountry, _selectedProvince, _selectedCity)).ToList<OrganizationInfo>();
                        _isRegionChanged = false;
                    }
                    catch (Exception ex)
                    {
                        _uiManager.ShowHintMessage("CanNotGetOrganiztionList");
                        Logger.WriteLineError($"CanNotGetOrganiztionList ex:{ex}");
                        // A failed fetch shows a hint and does not open the picker;
                        // _isRegionChanged stays true, so the next tap tries again.
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                // The old picker's handler is detached first, so one selection is not delivered
                // through a stale picker.
                if (_selectOrganizationViewModel != null)
                {
                    _selectOrganizationViewModel.OrganizationSelected -= OnOrganizationSelected;
                }
                _selectOrganizationViewModel = new SelectOrganizationPageViewModel(_organizations);
                _selectOrganizationViewModel.OrganizationSelected += OnOrganizationSelected;
                await _uiManager.ShowPageAsync<ISelectOrganizationPageViewModel>(_selectOrganizationViewModel, false, true, null);
            }
        }

        private void OnPasswordVisible(object obj)
        {
            IsPasswordVisible = !IsPasswordVisible;
        }

        private void OnSelectedCityChanged()
        {
            // Only the prompt text is reset, which makes CheckParameter report OrganizationNote
            // until another organization is chosen.
            OrganizationDispalyName = TranslateHelper.Translate("SelectOrganization");
        }

        private async void LoadOrganizationList(string country, string province, string city)
        {
            try
            {
                IsBusy = true;
                IEnumerable<OrganizationInfo> organizationInfos = await _accountManager.GetOrganizationInfosAsync(country, province, city);
                // A null result keeps the current list; a non-null one replaces it and selects its
                // first entry, which is null for an empty list and so shows an empty display name.
                if (organizationInfos != null)
                {
                    List<OrganizationInfo> list = organizationInfos.ToList<OrganizationInfo>();
                    OrganizationList = new ObservableCollection<OrganizationInfo>(list);
                    this.OnPropertyChanged(() => OrganizationList);
                    SelectedOrganization = OrganizationList.FirstOrDefault<OrganizationInfo>();
                }
            }
            catch (Exception ex)
            {
                _uiManager.ShowHintMessage("CanNotGetOrganiztionList");
                Logger.WriteLineError($"CanNotGetOrganiztionList ex:{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnCreateTermianl()
        {
            try
            {
                IsBusy = true;
                // Checks run in order: field validation, then password length, and only then the
                // server call; each check stops at the first hint.
                string text = CheckParameter();
                if (!string.IsNullOrEmpty(text))
                {
                    _uiManager.ShowHintMessage(text);
                }
                else if (!CheckPassworLength())
                {
                    _uiManager.ShowHintMessage("PasswordLengthError");
                }
                else
                {
                    // True when a recommended poster was chosen instead of uploaded image data.
                    bool flag = !string.IsNullOrEmpty(TerminalImage.RecommendedPosterName);
                    NewTerminalInfo newTerminalInfo = new NewTerminalInfo(TerminalName, Password, TerminalModel, SelectedCountry, SelectedProvince, SelectedCity, TerminalDescription, _organizationInfo.Id, _organizationInfo.OrganizationName, _organizationInfo.Description, true, flag);
                    Logger.WriteLineInfo(string.Format("create terminal,name:{0},description:{1},organizationId:{2},", TerminalName, TerminalDescription, _organizationInfo.Id) + $"organizationName:{_organizationInfo.OrganizationName},organizationDes{_organizationInfo.Description}");
                    AssignResult assignResult;
                    // An edited cover without a poster name sends both the captured original HD
                    // bytes and the edited bytes, an edited cover with a poster name sends only
                    // the name, and an unchanged cover sends no images.
                    if (TerminalImage.CoverChanged)
                    {
                        if (string.IsNullOrEmpty(TerminalImage.RecommendedPosterName))
                        {
                            assignResult = await _accountManager.AddNewTermianlAsync(newTerminalInfo, _originalCoverImage, TerminalImage.ImageData);
                        }
                        else
                        {
                            assignResult = await _accountManager.AddNewTermianlAsync(newTerminalInfo, TerminalImage.RecommendedPosterName);
                        }
                    }
                    else
                    {
                        assignResult = await _accountManager.AddNewTermianlAsync(newTerminalInfo, (byte[])null, (byte[])null);
                    }
                    // Only Success closes the page; every other result shows a hint and leaves the
                    // form open for correction.
                    switch (assignResult)
                    {
                        case AssignResult.Success:
                            _uiManager.ShowHintMessage("CreateTerminalSuccess");
                            OnClosedRequest();
                            break;
                        case AssignResult.RequestTimeOut:
                            _uiManager.ShowHintMessage("RequestTimeOut");
                            break;
                        case AssignResult.ExccedMaxRegisterTerminalCount:
                            _uiManager.ShowHintMessage("ExccedMaxRegisterTerminalCount");
                            break;
                        case AssignResult.TerminalExist:
                            _uiManager.ShowHintMessage("TerminalIsExist");
                            break;
                        case AssignResult.DuplicatedOrganizationName:
                            _uiManager.ShowHintMessage("DuplicatedOrganizationName");
                            break;
                        case AssignResult.UploadCoverFail:
                            _uiManager.ShowHintMessage("UploadCoverFail");
                            break;
                        default:
                            _uiManager.ShowHintMessage("CreateTerminalFail");
                            break;
                    }
                    Logger.WriteLineError($"Create terminal result:{assignResult}");
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Create terminal Failed, ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private string CheckOrganization(string parameter, string messageKey)
        {
            string empty = string.Empty;
            // The translated prompt counts as empty, so it fails the check just as a blank value
            // does.
            if (parameter == TranslateHelper.Translate("SelectOrganization") || string.IsNullOrWhiteSpace(parameter))
            {
                empty = TranslateHelper.Translate(messageKey);
            }
            return empty;
        }

        private string CheckParameter()
        {
            // Checks are gathered in a fixed order and only the first non-empty message is
            // returned; for example, a missing name and mismatched passwords report only the
            // translated TerminalNameNote.
            List<string> list = new List<string>
            {
                CheckParameter(_terminalName, "TerminalNameNote"),
                CheckParameter(_terminalModel, "TerminalModelNote"),
                CheckParameter(_password, "TerminalPasswordNote"),
                CheckOrganization(_organizationDispalyName, "OrganizationNote"),
                CheckParameter(_selectedCountry, "CountryNote"),
                CheckParameter(_selectedCity, "TerminalCityNote"),
                CheckParameter(_terminalDescription, "TerminalDescriptionNote")
            };
            // A province is required only when the selected country matches one of these two
            // names.
            if (_selectedCountry == "中国" || _selectedCountry == "China")
            {
                list.Add(CheckParameter(_selectedProvince, "TerminnalProvinceNote"));
            }
            if (_password != _repeatPassword)
            {
                list.Add(TranslateHelper.Translate("TerminalPasswordNotMatch"));
            }
            // Names over 20 characters and descriptions over 50 fail: a 21-character name adds
            // TerminalNameLengthError.
            if (_terminalName != null && _terminalName.Length > 20)
            {
                list.Add(TranslateHelper.Translate("TerminalNameLengthError"));
            }
            if (_terminalDescription != null && _terminalDescription.Length > 50)
            {
                list.Add(TranslateHelper.Translate("TerminalDescriptionLengthError"));
            }
            // FirstOrDefault returns null only when every entry is empty, and that null is turned
            // into an empty string meaning "valid".
            string text = list.FirstOrDefault((string x) => x != string.Empty);
            if (text != null)
            {
                return text;
            }
            return string.Empty;
        }

        private string CheckParameter(string parameter, string messageKey)
        {
            string empty = string.Empty;
            // A whitespace-only value counts as missing and yields the translated message; a valid
            // value yields an empty string.
            if (string.IsNullOrWhiteSpace(parameter))
            {
                empty = TranslateHelper.Translate(messageKey);
            }
            return empty;
        }

        private string CheckTermianlAndPassword()
        {
            // Only the name and password are checked here, because assigning an existing terminal
            // needs no region or organization.
            List<string> list = new List<string>
            {
                CheckParameter(_terminalName, "TerminalNameNote"),
                CheckParameter(_password, "TerminalPasswordNote")
            };
            if (_password != _repeatPassword)
            {
                list.Add(TranslateHelper.Translate("TerminalPasswordNotMatch"));
            }
            string text = list.FirstOrDefault((string x) => x != string.Empty);
            if (text != null)
            {
                return text;
            }
            return string.Empty;
        }

        private bool CheckPassworLength()
        {
            bool result;
            // The bounds are inclusive: a 6-character password passes, while 5 or 21 characters
            // fail.
            if (_password.Length >= 6 && _password.Length <= 20)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private async void OnAssignTerminalByTerminalName()
        {
            try
            {
                // Local checks run first, including the account's own terminal list, so the server
                // is only called for a name not yet in the account; busy is set only after they
                // pass.
                string text = CheckTermianlAndPassword();
                if (!string.IsNullOrWhiteSpace(text))
                {
                    _uiManager.ShowHintMessage(text);
                }
                else if (!CheckPassworLength())
                {
                    _uiManager.ShowHintMessage("PasswordLengthError");
                }
                else if (CheckAssignTerminal())
                {
                    _uiManager.ShowHintMessage("ExistInTerminalList");
                }
                else
                {
                    IsBusy = true;
                    // A wrong password gets its own hint, and any result not listed shows the
                    // timeout hint.
                    switch (await _accountManager.AssignTerminalAsync(_terminalName, _password))
                    {
                        case AssignResult.Success:
                            _uiManager.ShowHintMessage("AssignTerminalSuccess");
                            OnClosedRequest();
                            break;
                        case AssignResult.WrongPassword:
                            _uiManager.ShowHintMessage("TerminalWrongPassword");
                            break;
                        case AssignResult.Fail:
                            _uiManager.ShowHintMessage("AssignTerminalFail");
                            break;
                        default:
                            _uiManager.ShowHintMessage("RequestTimeOut");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Assign terminal Failed, ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on every name change; a name already in the account is reported locally without a
        /// server call. A thrown error is logged and the device is treated as not existing; busy
        /// is cleared on every path.
        /// </summary>
        private async void OnSearch(object obj)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(_terminalName))
                {
                    return;
                }
                // A name already in the account shows a hint and returns without a server call,
                // leaving TerminalIsExsit unchanged.
                if (CheckAssignTerminal())
                {
                    _uiManager.ShowHintMessage("ExistInTerminalList");
                    return;
                }
                IsBusy = true;
                CheckResult checkResult = await _accountManager.IsTerminalExistingAsync(_terminalName);
                // Busy is cleared right after the await so the result hint is not shown under the
                // busy overlay; finally clears it again on every path.
                IsBusy = false;
                switch (checkResult)
                {
                    case CheckResult.Exist:
                        _uiManager.ShowHintMessage("TeminalExist");
                        TerminalIsExsit = true;
                        break;
                    case CheckResult.NotExist:
                        _uiManager.ShowHintMessage("TerminalNotExist");
                        TerminalIsExsit = false;
                        break;
                    // A timeout or any other result keeps the previous TerminalIsExsit value.
                    default:
                        _uiManager.ShowHintMessage("RequestTimeOut");
                        break;
                }
            }
            catch (Exception e)
            {
                TerminalIsExsit = false;
                Logger.WriteLineError($"Search terminal exist Failed, ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnSelectedcoutryChanged()
        {
            if (!string.IsNullOrEmpty(_selectedCountry))
            {
                // For either of the two China names, provinces are loaded and the first one is
                // selected, which in turn loads its cities and picks the first city.
                if (_selectedCountry == "中国" || _selectedCountry == "China")
                {
                    Provinces = RegionHelper.GetChinaProvinces().ToList<string>();
                    this.OnPropertyChanged(() => Provinces);
                    SelectedProvince = Provinces.FirstOrDefault<string>();
                    IsForeign = false;
                }
                else
                {
                    // The backing field is written directly, so no province notification or
                    // province cascade runs; cities come straight from the country.
                    _selectedProvince = string.Empty;
                    Cities = RegionHelper.GetOtherCountryCities(_selectedCountry).ToList<string>();
                    this.OnPropertyChanged(() => Cities);
                    SelectedCity = Cities.FirstOrDefault<string>();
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
                // Cities are reloaded for the new province and the first one is selected, which
                // then triggers the organization handling in the SelectedCity setter.
                Cities = RegionHelper.GetChinaCities(_selectedProvince).ToList<string>();
                this.OnPropertyChanged(() => Cities);
                SelectedCity = Cities.FirstOrDefault<string>();
            }
            else
            {
                Cities.Clear();
                SelectedCity = string.Empty;
            }
        }

        public bool CheckOrganizationName(string name)
        {
            // Returns true when no organization in OrganizationList has exactly this name (the
            // compare is case-sensitive), meaning the name is free to use.
            return OrganizationList.FirstOrDefault((OrganizationInfo x) => x.OrganizationName == name) != null ? false : true;
        }

        public bool CheckOrganizationDescription(string description)
        {
            // Returns true when no organization in OrganizationList has exactly this description.
            return OrganizationList.FirstOrDefault((OrganizationInfo x) => x.Description == description) != null ? false : true;
        }

        public void AddNewOrganization(OrganizationInfo organizationInfo)
        {
            // The organization is added to the current list and selected, which also updates the
            // display name through the SelectedOrganization setter.
            OrganizationList.Add(organizationInfo);
            SelectedOrganization = organizationInfo;
        }

        protected override void DoDispose()
        {
            // Detaches the two account manager handlers attached in the constructor.
            _accountManager.TermianlCoverChanged -= TermianlCoverChanged;
            _accountManager.RequestFinished -= OnRequestFinished;
        }
    }
}
