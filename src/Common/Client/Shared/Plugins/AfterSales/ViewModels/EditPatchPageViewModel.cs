/*
 * Backs a modal page for editing a patch's name, description, and the software and OS versions it
 * applies to. The constructor loads every system and custom version from the patch manager into
 * two checkable lists. It then checks the items named in the patch's current "; "-joined version
 * strings. Handlers on each item rebuild the joined AppVersion or OsVersion string when the item
 * reports a change to IsChecked. Committing sends the fields to the manager and, on success,
 * copies them into the PatchInfoViewModel passed in, which is the one the management list shows.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Managers;
    using Managers.Interfaces;
    using Managers.Interfaces.Data.AfterSales.Enum;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;

    internal class EditPatchPageViewModel : ModalPageViewModel, IEditPatchPageViewModel
    {
        /// <summary>
        /// Separator between version names in the version strings. Both parsing and rebuilding use
        /// it, so "1.0; 2.0" round-trips.
        /// </summary>
        private const string JoinString = "; ";

        private IPatchManager _patchManager;

        private PatchInfoViewModel _patch;

        private string _appVersion;

        private string _patchDescription;

        private string _name;

        private string _osVersion;

        public ObservableCollection<VersionItemViewModel> AppVersionCollection { get; private set; }

        public ObservableCollection<VersionItemViewModel> OsVersionCollection { get; private set; }

        public string AppVersion
        {
            get { return this._appVersion; }
            set
            {
                if (this._appVersion != value)
                {
                    this._appVersion = value;
                    this.OnPropertyChanged(() => this.AppVersion);
                }
            }
        }

        public string PatchDescription
        {
            get { return this._patchDescription; }
            set
            {
                if (this._patchDescription != value)
                {
                    this._patchDescription = value;
                    this.OnPropertyChanged(() => this.PatchDescription);
                }
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged(() => this.Name);
                }
            }
        }

        public string OsVersion
        {
            get { return this._osVersion; }
            set
            {
                if (this._osVersion != value)
                {
                    this._osVersion = value;
                    this.OnPropertyChanged(() => this.OsVersion);
                }
            }
        }

        public ButtonCommand DeleteCommand { get; private set; }

        public ButtonCommand CommitCommand { get; private set; }

        /// <summary>
        /// Order matters here. Initialize fetches the patch manager that InitVersionCollection
        /// queries, and both collections must exist before the Set methods look items up in them.
        /// </summary>
        public EditPatchPageViewModel(PatchInfoViewModel patch)
        {
            this.Initialize(patch);
            this.InitVersionCollection();
            this.SetSelectAppVersion(patch.AppVersion);
            this.SetSelectOsVersion(patch.OsVersion);
        }

        private void Initialize(PatchInfoViewModel patch)
        {
            this._patchManager = AppManager.Instance.GetManager<IPatchManager>();
            this._patch = patch;
            this.CommitCommand = new ButtonCommand(this.OnCommit, "Commit");
            this.DeleteCommand = new ButtonCommand(this.OnDeleteCommand, "Delete");

            this.PatchDescription = this._patch.PatchDescription;
            this.Name = this._patch.Name;
        }

        /// <summary>
        /// Acts only when the argument is a VersionItemViewModel; anything else is ignored. The
        /// version is deleted through the patch manager and removed from its list. The joined
        /// string is then rebuilt, so a deleted version that was checked drops out of it.
        /// </summary>
        private void OnDeleteCommand(object obj)
        {
            if (obj is VersionItemViewModel version)
            {
                if (version.ItemType == VersionType.Os)
                {
                    this._patchManager.DeleteOsVersionInfo(version.VersionName);
                    this.OsVersionCollection.Remove(version);
                    this.SetOsVersion();
                }

                if (version.ItemType == VersionType.Software)
                {
                    this._patchManager.DeleteSoftVersionInfo(version.VersionName);
                    this.AppVersionCollection.Remove(version);
                    this.SetAppVersion();
                }
            }
        }

        private void SetSelectAppVersion(string appVersion)
        {
            // The translated "NotLimited" text means no restriction. Nothing is checked and the
            // string is set to empty, which OnCommit turns back into "NotLimited" for display.
            if (appVersion == TranslateHelper.Translate("NotLimited"))
            {
                this.AppVersion = string.Empty;
                return;
            }

            // Names are matched exactly against the loaded items. "1.0; 2.0" checks the items
            // named 1.0 and 2.0, and a name with no matching item is skipped. AppVersion itself is
            // not assigned here; it is rebuilt by AppVersionChecked as items report being checked.
            var splitArray = appVersion.Split(new[] {JoinString}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var version in splitArray)
            {
                var appVersionModel = this.AppVersionCollection.FirstOrDefault(x => x.VersionName == version);
                if (appVersionModel != null)
                {
                    appVersionModel.IsChecked = true;
                }
            }
        }

        private void SetSelectOsVersion(string osVersion)
        {
            // Same rule as SetSelectAppVersion, applied to the OS list.
            if (osVersion == TranslateHelper.Translate("NotLimited"))
            {
                this.OsVersion = string.Empty;
                return;
            }

            var splitArray = osVersion.Split(new[] {JoinString}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var version in splitArray)
            {
                var appVersionModel = this.OsVersionCollection.FirstOrDefault(x => x.VersionName == version);
                if (appVersionModel != null)
                {
                    appVersionModel.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// System versions are added before custom ones, which fixes the order of names in the
        /// joined strings. Every item gets the PropertyChanged handler for its own list, so later
        /// check changes update the matching string.
        /// </summary>
        private void InitVersionCollection()
        {
            this.AppVersionCollection = new ObservableCollection<VersionItemViewModel>();
            this.OsVersionCollection = new ObservableCollection<VersionItemViewModel>();

            var systemAppVersion = this._patchManager.GetSystemSoftwareVersions();
            foreach (var appVersion in systemAppVersion)
            {
                var version = new VersionItemViewModel(appVersion, false, VersionType.Software);
                version.PropertyChanged += this.AppVersionChecked;
                this.AppVersionCollection.Add(version);
            }

            var customAppVersion = this._patchManager.GetCustomSoftwareVersions();
            foreach (var appVersion in customAppVersion)
            {
                var version = new VersionItemViewModel(appVersion, false, VersionType.Software);
                version.PropertyChanged += this.AppVersionChecked;
                this.AppVersionCollection.Add(version);
            }

            var systemOsVersion = this._patchManager.GetSystemOsVersions();
            foreach (var osVersion in systemOsVersion)
            {
                var version = new VersionItemViewModel(osVersion, false, VersionType.Os);
                version.PropertyChanged += this.OsVersionChecked;
                this.OsVersionCollection.Add(version);
            }

            var customOsVersion = this._patchManager.GetCustomOsVersions();
            foreach (var osVersion in customOsVersion)
            {
                var version = new VersionItemViewModel(osVersion, false, VersionType.Os);
                version.PropertyChanged += this.OsVersionChecked;
                this.OsVersionCollection.Add(version);
            }
        }

        /// <summary>
        /// Other property changes on an item are ignored; only IsChecked rebuilds the string.
        /// </summary>
        private void OsVersionChecked(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VersionItemViewModel.IsChecked))
            {
                this.SetOsVersion();
            }
        }

        private void SetOsVersion()
        {
            // Joins the checked names in list order, not click order. If 1.0 is listed before 2.0,
            // checking 2.0 and then 1.0 still gives "1.0; 2.0". With nothing checked the result is
            // an empty string.
            var version = this.OsVersionCollection.Where(x => x.IsChecked).Select(x => x.VersionName).ToList();
            this.OsVersion = string.Join(JoinString, version);
        }

        private void AppVersionChecked(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VersionItemViewModel.IsChecked))
            {
                this.SetAppVersion();
            }
        }

        private void SetAppVersion()
        {
            var version = this.AppVersionCollection.Where(x => x.IsChecked).Select(x => x.VersionName).ToList();
            this.AppVersion = string.Join(JoinString, version);
        }

        /// <summary>
        /// The finally clears IsBusy on every path, including the early return when Name is empty.
        /// </summary>
        private async void OnCommit(object obj)
        {
            try
            {
                this.IsBusy = true;

                if (string.IsNullOrEmpty(this.Name))
                {
                    AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("EmptyDesignation");
                    return;
                }

                // Sends the page's own fields rather than the patch's. The version strings may be
                // empty when nothing is checked.
                var isSuccessfullyUpdatePatchInfo = await AppManager.Instance.GetManager<IPatchManager>()
                                                        .UpdatePatchInfoAsync(this._patch.Patch.Id, this._name, this._appVersion,
                                                        this._osVersion, this._patchDescription);
                if (isSuccessfullyUpdatePatchInfo)
                {
                    // These setters on PatchInfoViewModel also write into its wrapped PatchInfo
                    // and raise change notifications, so the management list shows the edit
                    // without reloading.
                    this._patch.Name = this._name;
                    this._patch.PatchDescription = this._patchDescription;
                    this._patch.OsVersion = string.IsNullOrEmpty(this._osVersion) ? TranslateHelper.Translate("NotLimited") : this._osVersion;
                    this._patch.AppVersion = string.IsNullOrEmpty(this._appVersion) ? TranslateHelper.Translate("NotLimited") : this._appVersion;

                    AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("EditPatchSuccess");
                    // The page closes only on success. On failure it stays open with the entered
                    // values.
                    this.OnClosedRequest();
                    return;
                }

                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("EditPatchFail");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }
}
