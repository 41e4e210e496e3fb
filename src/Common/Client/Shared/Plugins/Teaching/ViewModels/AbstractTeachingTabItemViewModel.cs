/*
 * Base for teaching page tabs. The teaching, platform and UI managers are fetched from the app
 * manager once, at construction, so all subclasses share them. InitData is an empty hook that a
 * subclass overrides to fill its tab.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// A tab of the teaching page: the managers its lists load through, and InitData, which fills
    /// the tab.
    /// </summary>
    public abstract class AbstractTeachingTabItemViewModel : TabItemViewModel
    {
        protected ITeachingManager TeachingManager { get; }

        protected IPlatformManager PlatformManager { get; }

        protected IUIManager UIManager { get; }

        protected AbstractTeachingTabItemViewModel(string actionDescription)
            : base(actionDescription)
        {
            TeachingManager = AppManager.Instance.GetManager<ITeachingManager>();
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            UIManager = AppManager.Instance.GetManager<IUIManager>();
        }

        /// <summary>
        /// Does nothing here; a tab that needs data loads it in its override.
        /// </summary>
        public virtual void InitData()
        {
        }
    }
}
