using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// The exam records of the account, newest first; in share mode picking one sets
    /// SelectedExamRecord, which the chat sends.
    /// </summary>
    public class RemedicalTabViewModel : BasePageViewModel, IRemedicalPageViewModel
    {
        private readonly IExamRecordManager _examRecordManager;
        private ExamRecordViewModel _selectedExamRecord;

        public bool IsInShareMode { get; set; }

        public ObservableCollection<ExamRecordViewModel> ExamRecords { get; } = new ObservableCollection<ExamRecordViewModel>();

        public ExamRecordViewModel SelectedExamRecord
        {
            get { return _selectedExamRecord; }
            set
            {
                if (_selectedExamRecord != value)
                {
                    _selectedExamRecord = value;
                    OnPropertyChanged();
                }
            }
        }

        public RemedicalTabViewModel()
        {
            _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
        }

        public async Task LoadExamRecordsAsync()
        {
            IsBusy = true;
            await _examRecordManager.GetLatestExamRecordsAsync(true);
            ExamRecords.Clear();
            foreach (var record in _examRecordManager.ExamRecords.ToList())
            {
                ExamRecords.Add(new ExamRecordViewModel(record));
            }
            IsBusy = false;
        }
    }
}
