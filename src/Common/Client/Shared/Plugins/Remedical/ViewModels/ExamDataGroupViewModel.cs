/*
 * Sorts the exam data view models of one group into a flat ExamDatas list or into carotid child
 * groups. A carotid item goes into the child group whose Description matches its carotid type
 * text, compared case-insensitively under the current culture. AddExamData and RemoveExamData keep
 * each collection free of duplicate Ids, dispose removed items, drop emptied child groups, and
 * raise change notices for the computed properties. Selection cascades through IsSelected and the
 * select command: deselecting the group clears item and child-group selection, and selecting a
 * carotid item selects its side group. SelectedCarotidGroupIndex is set from the scan type's enum
 * value or by FindOrCreateChildGroup.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Carotid3D;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ExamDataGroupViewModel : ViewModel
    {
        private bool _isSelected;
        /// <summary>
        /// FindOrCreateChildGroup writes 0 or 1 here, while SetSelectedChildGroup writes the scan
        /// type's raw enum value.
        /// </summary>
        private int _selectedCarotidGroupIndex;

        public ExamDataGroupViewModel()
        {
            ExamDatas = new ObservableCollection<ExamDataViewModel>();

            ChildGroups = new ObservableCollection<ExamDataChildGroupViewModel>();

            SelectExamDataGroupCommand = new RelayCommand(OnSelectExamDataGroupCommand);
        }

        public ObservableCollection<ExamDataViewModel> ExamDatas { get; }
        public ObservableCollection<ExamDataChildGroupViewModel> ChildGroups { get; }

        /// <summary>
        /// Recomputed on every read instead of being cached, so any method that changes ChildGroups
        /// must raise the LeftCarotidGroup and RightCarotidGroup notices itself, as AddExamData and
        /// RemoveExamData do.
        /// </summary>
        public ExamDataChildGroupViewModel LeftCarotidGroup => ChildGroups.FirstOrDefault(x => string.Compare(x.Description, CarotidScanType.CarotidLeft.ToString(), System.StringComparison.CurrentCultureIgnoreCase) == 0);
        public ExamDataChildGroupViewModel RightCarotidGroup => ChildGroups.FirstOrDefault(x => string.Compare(x.Description, CarotidScanType.CarotidRight.ToString(), System.StringComparison.CurrentCultureIgnoreCase) == 0);

        /// <summary>
        /// These have no backing field, so bindings only see a new value when the add and remove
        /// methods raise GroupVisible or CarotidGroupVisible by name.
        /// </summary>
        public bool GroupVisible => ExamDatas?.Count > 0 || ChildGroups.Count > 0;
        /// <summary>
        /// False when neither side group exists or both are empty, because the null-conditional
        /// turns a missing group into a false comparison.
        /// </summary>
        public bool CarotidGroupVisible => LeftCarotidGroup?.ExamDatas.Count > 0 || RightCarotidGroup?.ExamDatas.Count > 0;

        public int SelectedCarotidGroupIndex
        {
            get => _selectedCarotidGroupIndex;
            set
            {
                if (_selectedCarotidGroupIndex != value)
                {
                    _selectedCarotidGroupIndex = value;
                    OnPropertyChanged("SelectedCarotidGroupIndex");
                }
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;  
                    // Only deselection cascades, clearing flat items and then child groups.
                    // Selecting the group leaves child selection to callers such as
                    // OnSelectExamDataGroupCommand and SetSelectedExamData.
                    if (!_isSelected)
                    {
                        ClearSelectedExamData();

                        ClearSelectedChildGroup();
                    }

                    // ReSharper disable once ExplicitCallerInfoArgument
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }

        public ICommand SelectExamDataGroupCommand { get; }

        public void AddExamData(ExamDataViewModel examDataViewModel)
        {
            // A non-blank CarotidType routes the item into its side's child group, creating that
            // group on first use. Blank or whitespace types go to the flat list.
            if (!string.IsNullOrWhiteSpace(examDataViewModel.CarotidType))
            {
                var childGroup = FindOrCreateChildGroup(examDataViewModel.CarotidType);
                // An item whose Id is already in the child group is not added again, but the
                // carotid notices below still fire.
                if (childGroup.ExamDatas.FirstOrDefault(x => x.Id == examDataViewModel.Id) == null)
                {
                    childGroup.ExamDatas.Add(examDataViewModel);
                }
                this.OnPropertyChanged("LeftCarotidGroup");
                this.OnPropertyChanged("RightCarotidGroup");
                this.OnPropertyChanged("CarotidGroupVisible");
            }
            else
            {
                // A duplicate Id in the flat list returns early, so GroupVisible is not raised
                // again.
                var existExam = ExamDatas.FirstOrDefault(x => x.Id == examDataViewModel.Id);
                if (existExam != null)
                    return;
                ExamDatas.Add(examDataViewModel);
            }

            this.OnPropertyChanged("GroupVisible");
        }

        public void RemoveExamData(ExamData examData)
        {
            // The child-group path is taken only when the model carries CarotidInfo and IsVisible
            // is true. Otherwise the Id is looked up in the flat list.
            if (examData.CarotidInfo != null && IsVisible)
            {
                var childGroup = ChildGroups.FirstOrDefault(x => string.Compare(x.Description, examData.CarotidInfo.CarotidScanType.ToString(), System.StringComparison.CurrentCultureIgnoreCase) == 0);
                if (childGroup == null)
                {
                    // If no group's Description matches the scan type's enum name, there is
                    // nothing to remove, and the method returns before raising any notice.
                    return;
                }
           
                var exam = childGroup.ExamDatas.FirstOrDefault(x => x.Id == examData.Id);
                if (exam != null)
                {
                    childGroup.ExamDatas.Remove(exam);
                    // The removed item is disposed after it leaves the collection, so the group
                    // owns the lifetime of the items it holds.
                    exam.Dispose();
                }

                // An emptied child group is dropped, so the side lookups and CarotidGroupVisible
                // stop seeing it.
                if (childGroup.ExamDatas.Count <= 0)
                {
                    ChildGroups.Remove(childGroup);
                }

                this.OnPropertyChanged("LeftCarotidGroup");
                this.OnPropertyChanged("RightCarotidGroup");
                this.OnPropertyChanged("CarotidGroupVisible");
            }
            else
            {
                var exam = ExamDatas.FirstOrDefault(x => x.Id == examData.Id);
                if (exam != null)
                {
                    ExamDatas.Remove(exam);
                    exam.Dispose();
                }
            }

            this.OnPropertyChanged("GroupVisible");
        }

        public void SetSelectedChildGroup(CarotidScanType childGroupType)
        {
            // The index first takes the enum's integer value. If FindOrCreateChildGroup has to
            // create the group, it overwrites this index.
            SelectedCarotidGroupIndex = (int) childGroupType;
            var childGroup = FindOrCreateChildGroup(childGroupType.ToString());

            if (childGroup == null)
            {
                return;
            }

            // All child groups are cleared before the target is set, so at most one stays
            // selected.
            ClearSelectedChildGroup();

            childGroup.IsSelected = true;
        }

        public void SetSelectedChildGroupExamData(ExamData selectedExamData)
        {
            // Requires CarotidInfo on the model. A group created here starts empty, so the Id
            // lookup below then finds nothing.
            var childGroup = FindOrCreateChildGroup(selectedExamData.CarotidInfo.CarotidScanType.ToString());
            if (childGroup == null)
            {
                return;
            }

            var childGroupExamData = childGroup.ExamDatas.FirstOrDefault(r => r.Id == selectedExamData.Id);
            if (childGroupExamData != null)
            {
                // Flat items are cleared only when a match is found, so an unknown Id leaves the
                // current selection untouched.
                ClearSelectedExamData();
                childGroupExamData.IsSelected = true;
            }
        }

        public void ClearSelectedChildGroup()
        {
            foreach (var childGroup in ChildGroups)
            {
                childGroup.IsSelected = false;
            }
        }

        protected void OnSelectExamDataGroupCommand(object o)
        {
            // The group is selected first. An ExamDataViewModel parameter then aligns child-group
            // selection with it, and any other parameter only selects the group.
            IsSelected = true;

            var examDataViewModel = o as ExamDataViewModel;
            if (examDataViewModel != null)
            {
                if (string.IsNullOrWhiteSpace(examDataViewModel.CarotidType))
                {
                    ClearSelectedChildGroup();
                }
                else
                {
                    // For a carotid item, flat-list selection is cleared and the side group is
                    // chosen from the model's CarotidInfo, which must be non-null here.
                    ClearSelectedExamData();
                    SetSelectedChildGroup(examDataViewModel.Model.CarotidInfo.CarotidScanType);
                }
            }
        }

        private void ClearSelectedExamData()
        {
            foreach (var examData in ExamDatas)
            {
                examData.IsSelected = false;
            }
        }

        private ExamDataChildGroupViewModel FindOrCreateChildGroup(string carotidScanType)
        {
            // Example: with no groups, creating "CarotidRight" sets the index to 1. A later
            // "CarotidLeft" creates a second group and sets the index to 0.
            var childGroup = ChildGroups.FirstOrDefault(x => string.Compare(x.Description, carotidScanType, System.StringComparison.CurrentCultureIgnoreCase) == 0);
            if (childGroup == null)
            {
                childGroup = new ExamDataChildGroupViewModel{Description = carotidScanType};
                ChildGroups.Add(childGroup);
                if (ChildGroups.Count == 1)
                {
                    SelectedCarotidGroupIndex = carotidScanType.Equals(CarotidScanType.CarotidLeft.ToString()) ? 0 : 1;
                }
                else SelectedCarotidGroupIndex = 0;
            }

            return childGroup;
        }

        /// <summary>
        /// Disposes every exam data held in the child groups, materialized with ToList before
        /// iterating.
        /// </summary>
        protected void OnDispose()
        {
            ChildGroups.SelectMany(g => g.ExamDatas).ToList().ForEach(d =>
            {
                d.Dispose();
            });
        }
    }
}
