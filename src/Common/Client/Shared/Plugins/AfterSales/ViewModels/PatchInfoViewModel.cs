/*
 * Wraps a PatchInfo for display and editing, exposing its name, description, versions, creation
 * time and size. The setters for name, description and both versions write the new value through
 * to the wrapped PatchInfo, so edits made here reach the record it holds. CreateTime and Size are
 * for display only and are not written back.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    using System;
    using Managers.Interfaces.Data.AfterSales;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.IUS.Common.Client.ViewModels;

    public class PatchInfoViewModel : ViewModel
    {
        private string _appVersion;

        private DateTime _createTime;

        private string _patchDescription;

        private string _name;

        private string _osVersion;

        private string _size;

        /// <summary>
        /// The wrapped record; its Id is what the pages send to the patch manager.
        /// </summary>
        public PatchInfo Patch { get; }

        public string AppVersion
        {
            get { return this._appVersion; }
            set
            {
                if (this._appVersion != value)
                {
                    this._appVersion = value;
                    // AppVersion is stored in MinVersion.
                    this.Patch.MinVersion = value;
                    this.OnPropertyChanged(() => this.AppVersion);
                }
            }
        }

        public DateTime CreateTime
        {
            get { return this._createTime; }
            set
            {
                if (this._createTime != value)
                {
                    this._createTime = value;
                    this.OnPropertyChanged(() => this.CreateTime);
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
                    this.Patch.Description = value;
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
                    this.Patch.PatchName = value;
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
                    // OsVersion is stored in MaxVersion.
                    this.Patch.MaxVersion = value;
                    this.OnPropertyChanged(() => this.OsVersion);
                }
            }
        }

        public string Size
        {
            get { return this._size; }
            set
            {
                if (this._size != value)
                {
                    this._size = value;
                    this.OnPropertyChanged(() => this.Size);
                }
            }
        }

        public PatchInfoViewModel(PatchInfo patch)
        {
            this.Patch = patch;
            // An empty MinVersion is shown as "NotLimited". The field is set directly, so the
            // wrapped PatchInfo's MinVersion keeps its own value.
            this._appVersion = string.IsNullOrEmpty(this.Patch.MinVersion) ? TranslateHelper.Translate("NotLimited") : this.Patch.MinVersion;
            // Converted to local time for display; the record's own CreateTime is not changed.
            this.CreateTime = this.Patch.CreateTime.ToLocalTime();
            // Going through the setters writes the same values back into the record and raises
            // change notifications during construction. A null value leaves the field null,
            // because null equals the initial null.
            this.PatchDescription = this.Patch.Description;
            this.Name = this.Patch.PatchName;
            // Like MinVersion, an empty MaxVersion is shown as "NotLimited" while the record keeps
            // its own value.
            this._osVersion = string.IsNullOrEmpty(this.Patch.MaxVersion) ? TranslateHelper.Translate("NotLimited") : this.Patch.MaxVersion;
            // Divides Size by 1024 twice and formats it with two decimals, so 1,572,864 gives
            // "1.50MB". The decimal separator follows the current culture.
            this.Size = $"{(this.Patch.Size / 1024d / 1024d):F2}MB";
        }
    }
}
