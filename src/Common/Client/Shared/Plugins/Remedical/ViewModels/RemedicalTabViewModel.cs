/*
 * Holds the remedical tab's share-mode flag and the exam record currently picked, and notifies
 * bindings whenever the selection changes.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// In share mode picking an exam record sets SelectedExamRecord, which the chat sends.
    /// </summary>
    public class RemedicalTabViewModel : BasePageViewModel, IRemedicalPageViewModel
    {
        private ExamRecordViewModel _selectedExamRecord;

        public bool IsInShareMode { get; set; }

        public ExamRecordViewModel SelectedExamRecord
        {
            get { return _selectedExamRecord; }
            set
            {
                // Assigning the record that is already selected raises no notification. Assigning
                // null clears the selection and notifies once.
                if (_selectedExamRecord != value)
                {
                    _selectedExamRecord = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
