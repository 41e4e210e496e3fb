/*
 * Base for training tabs that list courses. It fetches the training and platform managers once, at
 * construction, and owns a Courses collection that is created empty together with the object.
 */
using System.Collections.ObjectModel;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// A tab of the training page listing courses; a subclass keeps Courses in step with the
    /// training manager.
    /// </summary>
    public abstract class AbstractCourseTabItemViewModel : TabItemViewModel
    {
        protected ITrainingManager TrainingManager { get; }

        protected IPlatformManager PlatformManager { get; }

        /// <summary>
        /// This collection is get-only and created inline, so it is never null. A subclass adds and
        /// removes items instead of assigning a new collection, and bindings stay attached.
        /// </summary>
        public ObservableCollection<AbstractTraningViewModel> Courses { get; } = new ObservableCollection<AbstractTraningViewModel>();

        protected AbstractCourseTabItemViewModel(string actionDescription)
            : base(actionDescription)
        {
            TrainingManager = AppManager.Instance.GetManager<ITrainingManager>();
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }
    }
}
