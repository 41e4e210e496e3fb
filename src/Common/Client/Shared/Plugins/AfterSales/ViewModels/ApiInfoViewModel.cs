/*
 * Turns a tree of ApiInfo records into a matching tree of view models, one per node, each holding
 * a reference to its parent. Each node derives a key and text from its description, copies its
 * other fields from the record, and works out its default visibility from its own execute flag and
 * its descendants. LevelFirstTranverse flattens the finished tree into one list.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Managers.Interfaces.Data.AfterSales;
    using Alsaren.IUS.Common.Client.ViewModels;
    using ViewModels.Actions;

    public class ApiInfoViewModel : ViewModel
    {
        #region Fields

        private readonly ApiInfo _apiInfo;

        private bool _expanded;

        private bool _selected;

        private bool? _defaultIsVisible;

        #endregion Fields

        #region Constructors

        public ApiInfoViewModel(ApiInfo apiInfo, ApiInfoViewModel parent)
        {
            this._apiInfo = apiInfo;
            this.Parent = parent;
            this._expanded = true;
            // Children are built first, each fully constructed before this node continues. A null
            // or empty child list leaves Children null rather than empty.
            var children = this._apiInfo.Children?.Select(x => new ApiInfoViewModel(x, this)).ToList();
            if (children?.Count > 0)
            {
                this.Children = children;
            }

            if (!string.IsNullOrEmpty(this._apiInfo.Description))
            {
                // Only the first two parts count: "Read:Gets a value:x" gives Key "Read" and
                // Description "Gets a value". With no colon, Key is empty. With no description at
                // all, Key and Description both stay null.
                var array = this._apiInfo.Description.Split(':');
                if (array.Length == 1)
                {
                    this.Key = string.Empty;
                    this.Description = apiInfo.Description;
                }
                else
                {
                    this.Key = array[0];
                    this.Description = array[1];
                }
            }

            this.DisplayValue = this._apiInfo.DisplayValue;
            this.CanExecute = this._apiInfo.CanExecute;

            this.ActionViewModel = ActionFactory.CreateAction(this, this._apiInfo.ValuesMap);
            this.Actions = this._apiInfo.ValuesMap?.Keys.ToList();
            this.Path = apiInfo.GetPath();
            // Runs after CanExecute and the children are set, because the first read of
            // DefaultIsVisible caches its result for good.
            this.IsVisible = this.DefaultIsVisible;
        }

        #endregion Constructors

        #region Properties

        public ActionViewModel ActionViewModel { get; set; }

        public List<string> Actions { get; }

        public bool CanExecute { get; }

        public List<ApiInfoViewModel> Children { get; }

        /// <summary>
        /// True when this node can execute or any child is visible by default. So a parent whose
        /// leaves all have CanExecute false is hidden too. The ?? assignment stores the result on
        /// the first read.
        /// </summary>
        public bool DefaultIsVisible => this._defaultIsVisible ?? (this._defaultIsVisible = this.Children != null && this.Children.Any(x => x.DefaultIsVisible) || this.CanExecute).Value;

        public string DisplayValue { get; }

        public bool Expanded
        {
            get { return this._expanded; }
            set
            {
                if (!Equals(this._expanded, value))
                {
                    this._expanded = value;
                    this.OnPropertyChanged(() => this.Expanded);
                }
            }
        }

        public string Key { get; private set; }

        public ApiInfoViewModel Parent { get; }

        public string Path { get; }

        public bool Selected
        {
            get { return this._selected; }
            set
            {
                if (!Equals(this._selected, value))
                {
                    this._selected = value;
                    this.OnPropertyChanged(() => this.Selected);
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Yields this node, then its direct children, then each child's descendants in turn. For a
        /// root R with children A and B, where A has A1 and B has B1, the result is R, A, B, A1,
        /// B1.
        /// </summary>
        public IEnumerable<ApiInfoViewModel> LevelFirstTranverse()
        {
            var list = new List<ApiInfoViewModel> {this};
            this.LevelFirstTranverse(list);

            return list;
        }

        private void LevelFirstTranverse(List<ApiInfoViewModel> list)
        {
            if (this.Children == null)
            {
                return;
            }

            list.AddRange(this.Children);
            foreach (var child in this.Children)
            {
                child.LevelFirstTranverse(list);
            }
        }

        #endregion Methods
    }
}
