/*
 * Tab container for an exam record's detail. The reports tab is always present, while the
 * exam-data and local-image tabs are shown only while the record is unfinished. Setting IsFinished
 * rearranges the tabs and passes the state on to the reports tab.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    using System.Linq;
    using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;

    public class ExamRecordDetailViewModel : TabControlViewModel
    {
        private readonly ExamDatasViewModel _examDatasViewModel;
        private readonly LocalExamImagesViewModel _localExamImagesViewModel;
        private readonly ReportsTabItemViewModel _reportsTabItemViewModel;
        private bool _isFinished;

        public bool IsFinished
        {
            get => _isFinished;
            // There is no equality check, so each assignment re-applies the layout and selects the
            // first tab again. For an unfinished record, local images and then exam data are
            // inserted at index 0, giving the order exam data, local images, reports. For a
            // finished record only reports remains. Until IsFinished is first set, only the
            // reports tab exists.
            set
            {
                _isFinished = value;
                if (_isFinished)
                {
                    TabItems.Remove(_examDatasViewModel);
                    TabItems.Remove(_localExamImagesViewModel);
                }
                else
                {
                    if (!TabItems.Contains(_localExamImagesViewModel))
                    {
                        TabItems.Insert(0, _localExamImagesViewModel);
                    }

                    if (!TabItems.Contains(_examDatasViewModel))
                    {
                        TabItems.Insert(0, _examDatasViewModel);
                    }
                }

                _reportsTabItemViewModel.IsFinished = _isFinished;
                SelectedTabItem = TabItems.FirstOrDefault();
            }
        }

        public ExamDatasViewModel ExamDatasViewModel => _examDatasViewModel;

        public ReportsTabItemViewModel ReportsTabItemViewModel => _reportsTabItemViewModel;

        public ExamRecordDetailViewModel()
        {
            _examDatasViewModel = new ExamDatasViewModel();
            _localExamImagesViewModel = new LocalExamImagesViewModel();
            _reportsTabItemViewModel = new ReportsTabItemViewModel();
            TabItems.Add(_reportsTabItemViewModel);
        }

        /// <summary>
        /// Disposes the tabs that are in TabItems at this moment.
        /// </summary>
        protected override void DoDispose()
        {
            foreach (var tabItem in TabItems)
            {
                tabItem.Dispose();
            }
        }
    }
}
