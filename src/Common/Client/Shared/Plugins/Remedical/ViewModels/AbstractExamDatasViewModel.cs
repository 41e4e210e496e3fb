using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// Base of the tabs that show the images of exam records: the images go into Groups, one group
    /// per application while the "IsGroupbyApplication" setting is on, otherwise all in one group.
    /// Subclasses answer a change of that setting.
    /// </summary>
    public abstract class AbstractExamDatasViewModel : TabItemViewModel
    {
        private readonly bool _hostIsRemedical;

        protected IExamDataManager ExamDataManager { get; }

        protected IUIManager UiManager { get; }

        protected IPlatformManager PlatformManager { get; }

        /// <summary>
        /// The grouping setting; null when the settings have no such parameter.
        /// </summary>
        protected BoolParameter IssGroupbyApplication { get; }

        public ObservableCollection<ExamDataGroupViewModel> Groups { get; }

        protected AbstractExamDatasViewModel()
            : base("LoadingExamDatas")
        {
            ExamDataManager = AppManager.Instance.GetManager<IExamDataManager>();
            UiManager = AppManager.Instance.GetManager<IUIManager>();
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
            Groups = new ObservableCollection<ExamDataGroupViewModel>();
            // Only the remedical page follows the selected exam record; other hosts show a record
            // of their own.
            _hostIsRemedical = this is ExamDatasViewModel;
            IssGroupbyApplication = AppManager.Instance.GetManager<ISystemManager>().GetParameter<BoolParameter>("IsGroupbyApplication");
            if (IssGroupbyApplication != null)
            {
                IssGroupbyApplication.ValueChanged += OnIsGroupbyApplicationValueChanged;
            }
        }

        protected abstract void OnIsGroupbyApplicationValueChanged(object sender, EventArgs eventArgs);

        protected void AddItems(IEnumerable<ExamData> examDatas)
        {
            if (examDatas == null)
            {
                return;
            }
            var groupByApplication = IssGroupbyApplication?.Value == true;
            foreach (var examData in examDatas.ToList())
            {
                var examDataViewModel = new ExamDataViewModel(examData, _hostIsRemedical);
                // The bound collections change on the main dispatcher.
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    var group = groupByApplication
                        ? Groups.FirstOrDefault(g => string.Compare(g.Description, examData.Application, StringComparison.CurrentCultureIgnoreCase) == 0)
                        : Groups.FirstOrDefault();
                    if (group == null)
                    {
                        group = new ExamDataGroupViewModel { Description = groupByApplication ? examData.Application : null };
                        Groups.Add(group);
                    }
                    group.AddExamData(examDataViewModel);
                });
            }
        }

        /// <summary>
        /// Opens the image in the display page; anything but an image view model is ignored.
        /// </summary>
        protected void OnExecuteDoubleClickImage(object o)
        {
            if (o is ExamDataViewModel examDataViewModel)
            {
                examDataViewModel.OpenCommand.Execute(null);
            }
        }

        protected virtual void OnDispose()
        {
            if (IssGroupbyApplication != null)
            {
                IssGroupbyApplication.ValueChanged -= OnIsGroupbyApplicationValueChanged;
            }
            foreach (var group in Groups)
            {
                foreach (var examData in group.ExamDatas.Concat(group.ChildGroups.SelectMany(c => c.ExamDatas)))
                {
                    examData.Dispose();
                }
            }
        }

        protected override void DoDispose()
        {
            OnDispose();
        }
    }
}
