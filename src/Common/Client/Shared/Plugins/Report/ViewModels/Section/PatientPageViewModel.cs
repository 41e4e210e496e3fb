/*
 * Page listing the exam data of one exam record. Construction starts an asynchronous load from the
 * exam data manager. When the load completes, the results are flattened into one list of display
 * containers: first the patient attributes taken from the first exam data, then the exam data
 * themselves, two per row. The list is published by replacing DatasViewModel and raising its
 * change notification. With no exam data, the page hides itself and sets IsNoPatientInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    class PatientPageViewModel : BasePageViewModel, IPatientPageViewModel
    {
        
        #region private fields

        private bool _isNoPatientInfo;
        
        #endregion

        #region providers
        private IExamDataManager _dataManager;

        #endregion

        /// <summary>
        /// Build buffer filled by the conversion methods; it is copied into DatasViewModel only
        /// after the whole conversion finishes.
        /// </summary>
        private IList<IShowDataContainer> _datas;
        public ObservableCollection<IShowDataContainer> DatasViewModel { get; private set; }
        public bool IsNoPatientInfo
        {
            get => _isNoPatientInfo;
            set
            {
                _isNoPatientInfo = value;
                OnPropertyChanged(nameof(IsNoPatientInfo));
            }
        }

        /// <summary>
        /// InitializeDatas is async void, so the constructor returns before any data is loaded, and
        /// DatasViewModel starts empty.
        /// </summary>
        public PatientPageViewModel(string examRecordId)
        {
            _datas = new List<IShowDataContainer>();

            DatasViewModel = new ObservableCollection<IShowDataContainer>();

            _dataManager = AppManager.Instance.GetManager<IExamDataManager>();

            IsVisible = true;

            InitializeDatas(examRecordId);
        }

        private async void InitializeDatas(string examRecordId)
        {
            try
            {
                Logger.WriteLineInfo("Start Initialize");

                IsBusy = true;
                // Exceptions from the manager or from the conversion are logged and swallowed;
                // IsBusy is reset in finally either way.
                var examDatas = await _dataManager.GetExamDatasByExamRecordIdAsync(examRecordId);
                // A null result becomes a null list, which the conversion treats like an empty
                // one.
                ConvertExamDataToColumns(examDatas?.ToList());
                DatasViewModel = new ObservableCollection<IShowDataContainer>(_datas);
                OnPropertyChanged(()=>DatasViewModel);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"PatientPageViewModel InitializeDatas - {e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ConvertExamDataToColumns(IList<ExamData> examDatas)
        {
            if (examDatas == null || examDatas.Count <= 0)
            {
                IsVisible = false;
                IsNoPatientInfo = true;
                return;
            }

            IsVisible = true;
            IsNoPatientInfo = false;

            InitializePatient(examDatas[0]);

            Logger.WriteLineInfo("Start Add Image");
            // Steps by two and pairs items i and i+1. With 5 items the rows are (0,1), (2,3) and
            // (4,null), so the last row gets a null second column.
            for (int i = 0; i <= examDatas.Count - 1; i = i + 2)
            {
                var vm1 = new ExamDataViewModel(examDatas[i], true);

                var vm2 = i + 1 < examDatas.Count ? new ExamDataViewModel(examDatas[i+1], true) : null;
                _datas.Add(new ImageTwoColumnsViewModel<ExamDataViewModel>(vm1, vm2));
            }
            Logger.WriteLineInfo("End Add Image");
        }

        /// <summary>
        /// Patient attributes come only from the first exam data. If it has none, no attribute rows
        /// are added, but the image rows still follow.
        /// </summary>
        private void InitializePatient(ExamData examData)
        {
            Logger.WriteLineInfo("Start Add Patient info");
            var examDataVm = new ExamDataViewModel(examData, true);

            var patientInfo = examDataVm?.PatienInfoProperties;

            if (patientInfo == null || patientInfo.ToList().Count <= 0)
            {
                return;
            }
            Logger.WriteLineInfo("Start Add Patient foreach");
            foreach (var info in patientInfo)
            {
                AddPatientInfos(info.Name, info.Value);
            }
            Logger.WriteLineInfo("Stop Add Patient info");

        }

        private void AddPatientInfos(string name, string value)
        {
            _datas.Add(new PatientInfoViewModel<string>(name)
            {
                Value = value
            });
        }
    }
}
