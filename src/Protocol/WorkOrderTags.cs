/*
 * Holds the message tags shared by work-order traffic as static properties. InitializeTags builds
 * each one from a WorkOrderTagId and a TransferType that states what kind of value the tag
 * carries: String, Integer, DateTime, Bool, Binary, Dictionary or List. Until InitializeTags runs,
 * every property is null, so it must be called before any message code reads a tag. The
 * _initialized flag turns later calls into no-ops, so the first set of tag objects is kept. The
 * setters are private, so only this class can replace a tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    internal class WorkOrderTags
    {

        /// <summary>
        /// Set to true only at the end of InitializeTags and never reset, so once true it means
        /// every property below already holds its tag object.
        /// </summary>
        private static Boolean _initialized = false;
        /// <summary>
        /// InitializeTags makes PageIndex, PageSize and TotalCount Integer tags, Keyword a String
        /// tag, and LoadAll a Bool tag, which is the only Bool tag in the class.
        /// </summary>
        public static MessageTag PageIndex { get; private set; }

        public static MessageTag PageSize { get; private set; }
        public static MessageTag Keyword { get; private set; }
        public static MessageTag TotalCount { get; private set; }
        public static MessageTag LoadAll { get; private set; }

        // New
        public static MessageTag LastUpdateDateTime { get; private set; }
        /// <summary>
        /// Both timestamp tags are DateTime, as are Birthday, ExpireDate, AppointmentTime,
        /// StartTime, EndTime and CurrentServerDateTime.
        /// </summary>
        public static MessageTag CreateTime { get; private set; }

        // Patient
        public static MessageTag PatientId { get; private set; }
        /// <summary>
        /// Every tag in the patient group is String except GenderType (Integer), Birthday and
        /// ExpireDate (DateTime), PatientImage (Binary), and WorkOrderPatient, which is a
        /// Dictionary tag.
        /// </summary>
        public static MessageTag FirstName { get; private set; }
        public static MessageTag LastName { get; private set; }
        public static MessageTag Birthday { get; private set; }
        public static MessageTag GenderType { get; private set; }
        public static MessageTag WorkOrderPatient { get; private set; }
        public static MessageTag Nationality { get; private set; }
        public static MessageTag Address { get; private set; }
        public static MessageTag ExpireDate { get; private set; }
        public static MessageTag PatientImage { get; private set; }
        public static MessageTag PatientImagePath { get; private set; }
        public static MessageTag PatientName { get; private set; }

        // GetDiagnosisPackages
        public static MessageTag GetDiagnosisPackages { get; private set; }
        /// <summary>
        /// OrganizationIds is a List tag and OrganizationId a String tag. The same plural List
        /// beside a singular String recurs with TerminalIds and TerminalId.
        /// </summary>
        public static MessageTag OrganizationIds { get; private set; }
        public static MessageTag OrganizationId { get; private set; }
        /// <summary>
        /// Most operations have a Dictionary tag paired with a Dictionary tag of the same name plus
        /// Success, as here. A few pairs are named differently: RemoveWorkOrder with
        /// RemoveWorkOrderResult, FindPatientName with FindPatientNameResult, and
        /// AddOrGetWorkOrderByPatientId with GetWorkOrderIdSuccess.
        /// </summary>
        public static MessageTag GetDiagnosisPackagesSuccess { get; private set; }

        // DiagnosisItem
        public static MessageTag DiagnosisItem { get; private set; }
        /// <summary>
        /// DiagnosisItem is a Dictionary tag and DiagnosisItems a List tag. Its Id, Name and
        /// Description tags are all String.
        /// </summary>
        public static MessageTag DiagnosisItemId { get; private set; }
        public static MessageTag DiagnosisItemName { get; private set; }
        public static MessageTag DiagnosisItemDescription { get; private set; }
        public static MessageTag DiagnosisItems { get; private set; }

        // DiagnosisPackage
        public static MessageTag DiagnosisPackage { get; private set; }
        /// <summary>
        /// Same shape as the diagnosis item tags: DiagnosisPackage is a Dictionary tag,
        /// DiagnosisPackages a List tag, and the id, name and description tags are String.
        /// </summary>
        public static MessageTag DiagnosisPackageId { get; private set; }
        public static MessageTag DiagnosisPackageName { get; private set; }
        public static MessageTag DiagnosisPackageDescription { get; private set; }
        public static MessageTag DiagnosisPackages { get; private set; }

        // GetDiagnosisDoctors
        public static MessageTag GetDiagnosisDoctors { get; private set; }

        // DiagnosisDoctor
        public static MessageTag DiagnosisDoctor { get; private set; }
        /// <summary>
        /// DiagnosisDoctor is a Dictionary tag and DiagnosisDoctors a List tag. Only an id tag and
        /// a name tag are declared for it, both String.
        /// </summary>
        public static MessageTag DiagnosisDoctorId { get; private set; }
        public static MessageTag DiagnosisDoctorName { get; private set; }
        public static MessageTag GetDiagnosisDoctorsSuccess { get; private set; }
        public static MessageTag DiagnosisDoctors { get; private set; }

        // CreateWorkOrder
        public static MessageTag CreateWorkOrder { get; private set; }
        public static MessageTag CreateWorkOrderSuccess { get; private set; }
        /// <summary>
        /// DiagnosisPackageIds is a List tag, the plural beside the String tag DiagnosisPackageId.
        /// AppointmentTime is a DateTime tag.
        /// </summary>
        public static MessageTag DiagnosisPackageIds { get; private set; }
        public static MessageTag AppointmentTime { get; private set; }

        // LoadWorkOrders
        public static MessageTag LoadWorkOrders { get; private set; }
        public static MessageTag LoadWorkOrdersSuccess { get; private set; }
        /// <summary>
        /// WorkOrderFilter is a Dictionary tag, while StartTime and EndTime are DateTime tags.
        /// </summary>
        public static MessageTag WorkOrderFilter { get; private set; }
        public static MessageTag StartTime { get; private set; }
        public static MessageTag EndTime { get; private set; }

        // WorkOrders
        public static MessageTag WorkOrder { get; private set; }
        public static MessageTag WorkOrderId { get; private set; }
        public static MessageTag WorkOrderDesc { get; private set; }
        /// <summary>
        /// WorkOrderId, WorkOrderDesc, WorkOrderNumber and WorkOrderSourceName are declared in this
        /// group but created in the patient block of InitializeTags.
        /// </summary>
        public static MessageTag WorkOrderNumber { get; private set; }
        public static MessageTag WorkOrderSourceName { get; private set; }
        public static MessageTag WorkOrderState { get; private set; }
        public static MessageTag WorkOrders { get; private set; }

        // RefreshWorkOrderState
        public static MessageTag RefreshWorkOrderState { get; private set; }

        // GetWorkOrder
        public static MessageTag LoadWorkOrder { get; private set; }
        /// <summary>
        /// LoadWorkOrder and LoadWorkOrders differ by one letter but get separate WorkOrderTagId
        /// values, so code that matches tags must compare against the intended one.
        /// </summary>
        public static MessageTag LoadWorkOrderSuccess { get; private set; }

        // Get Work Order ID By Patient Id
        public static MessageTag AddOrGetWorkOrderByPatientId { get; private set; }
        public static MessageTag GetWorkOrderIdSuccess { get; private set; }

        // Add Medical History Record
        public static MessageTag CreateMedicalHistoryRecord { get; private set; }
        /// <summary>
        /// PatientMedicalHistory is created as a String tag, so it holds a single text value rather
        /// than a list or nested dictionary.
        /// </summary>
        public static MessageTag PatientMedicalHistory { get; private set; }
        public static MessageTag CreateMedicalHistoryRecordSuccess { get; private set; }

        // Get Patient Medical Record
        public static MessageTag MedicalRecordId { get; private set; }
        public static MessageTag GetPatientMedicalRecords { get; private set; }
        /// <summary>
        /// MedicalRecordId is a String tag, MedicalRecord a Dictionary tag, and MedicalRecords a
        /// List tag.
        /// </summary>
        public static MessageTag GetPatientMedicalRecordsSuccess { get; private set; }
        public static MessageTag MedicalRecord { get; private set; }
        public static MessageTag MedicalRecords { get; private set; }

        // Work Order Source
        public static MessageTag WorkOrderSource { get; private set; }
        /// <summary>
        /// WorkOrderSource is an Integer tag, while WorkOrderSources and WorkOrderStates are List
        /// tags.
        /// </summary>
        public static MessageTag WorkOrderStates { get; private set; }

        // Work Order Sources
        public static MessageTag WorkOrderSources { get; private set; }

        // Terminal
        public static MessageTag TerminalIds { get; private set; }
        public static MessageTag TerminalId { get; private set; }
        /// <summary>
        /// TerminalIds is a List tag. TerminalId, SourceId and SourceName are String tags, separate
        /// from the Integer tag WorkOrderSource.
        /// </summary>
        public static MessageTag SourceId { get; private set; }
        public static MessageTag SourceName { get; private set; }

        // GetUsersByOrganization
        public static MessageTag GetUsersByOrganization { get; private set; }
        public static MessageTag GetUsersByOrganizationSuccess { get; private set; }

        // RemoveWorkOrder
        public static MessageTag RemoveWorkOrder { get; private set; }
        public static MessageTag RemoveWorkOrderResult { get; private set; }

        // GetAppointmentTimes
        public static MessageTag GetAppointmentTimes { get; private set; }
        public static MessageTag GetAppointmentTimesSuccess { get; private set; }
        /// <summary>
        /// AppointmentTimes is a List tag, the plural beside the DateTime tag AppointmentTime.
        /// </summary>
        public static MessageTag AppointmentTimes { get; private set; }

        // CurrentServerDateTime
        public static MessageTag CurrentServerDateTime { get; private set; }

        // GetOrganizationExtendedInfo
        public static MessageTag GetOrganizationExtendedInfo { get; private set; }
        public static MessageTag GetOrganizationExtendedInfoSuccess { get; private set; }
        /// <summary>
        /// MaxWorkOrderNumber uses the same Integer transfer type as WorkOrderNumber.
        /// </summary>
        public static MessageTag MaxWorkOrderNumber { get; private set; }

        // UpdateWorkOrder
        public static MessageTag UpdateWorkOrder { get; private set; }
        public static MessageTag UpdateWorkOrderSuccess { get; private set; }
        
        // Diagnosis Result
        public static MessageTag LoadDiagnosisResultsByWorkOrderId { get; private set; }

        // Get Diagnosis Packages with Terminal Id
        public static MessageTag UserId { get; private set; }
        /// <summary>
        /// UserId is a String tag. LoadDiagnosisPackagesWithTerminalId, its Success tag and
        /// DiagnosisPackageInfo are Dictionary tags.
        /// </summary>
        public static MessageTag LoadDiagnosisPackagesWithTerminalId { get; private set; }
        public static MessageTag LoadDiagnosisPackagesWithTerminalIdSuccess { get; private set; }
        public static MessageTag DiagnosisPackageInfo { get; private set; }

        // Find Patient Name in based on filters
        public static MessageTag FindPatientName { get; private set; }
        public static MessageTag FindPatientNameResult { get; private set; }


        /// <summary>
        /// Assigns each property a new WorkOrderTag. Because the properties are typed MessageTag,
        /// every WorkOrderTag assigned here must be usable as a MessageTag. A property left out of
        /// this method stays null for the life of the process.
        /// </summary>
        internal static void InitializeTags()
        {
            // A second call skips the whole block, so the tag objects created by the first call
            // are kept and any references already taken to them stay the same.
            if(!_initialized)
            {
                CreateTime = new WorkOrderTag(WorkOrderTagId.CreateTime, TransferType.DateTime);
                LastUpdateDateTime = new WorkOrderTag(WorkOrderTagId.LastUpdateDateTime, TransferType.DateTime);
                // Paging fields are carried as Integer and the search keyword as String.
                PageIndex = new WorkOrderTag(WorkOrderTagId.PageIndex, TransferType.Integer);
                PageSize = new WorkOrderTag(WorkOrderTagId.PageSize, TransferType.Integer);
                TotalCount = new WorkOrderTag(WorkOrderTagId.TotalCount, TransferType.Integer);
                Keyword = new WorkOrderTag(WorkOrderTagId.Keyword, TransferType.String);
                LoadAll = new WorkOrderTag(WorkOrderTagId.LoadAll, TransferType.Bool);

                // Patient
                WorkOrderPatient = new WorkOrderTag(WorkOrderTagId.WorkOrderPatient, TransferType.Dictionary);
                // Every id tag in this class, PatientId included, is a String tag, while
                // WorkOrderNumber and MaxWorkOrderNumber are Integer tags.
                PatientId = new WorkOrderTag(WorkOrderTagId.PatientId, TransferType.String);
                FirstName = new WorkOrderTag(WorkOrderTagId.FirstName, TransferType.String);
                LastName = new WorkOrderTag(WorkOrderTagId.LastName, TransferType.String);
                // GenderType is an Integer tag, so it is sent as a number in the same way
                // ClientAccountMessage sends LoginSource as an Int32.
                GenderType = new WorkOrderTag(WorkOrderTagId.GenderType, TransferType.Integer);
                Birthday = new WorkOrderTag(WorkOrderTagId.Birthday, TransferType.DateTime);
                ExpireDate = new WorkOrderTag(WorkOrderTagId.ExpireDate, TransferType.DateTime);
                Nationality = new WorkOrderTag(WorkOrderTagId.Nationality, TransferType.String);
                Address = new WorkOrderTag(WorkOrderTagId.Address, TransferType.String);
                PatientImagePath = new WorkOrderTag(WorkOrderTagId.PatientImagePath, TransferType.String);
                // PatientImage is the only Binary tag in the class.
                PatientImage = new WorkOrderTag(WorkOrderTagId.PatientImage, TransferType.Binary);
                PatientName = new WorkOrderTag(WorkOrderTagId.PatientName, TransferType.String);
                // These work-order tags are created in the patient block even though they are
                // declared in the WorkOrders group.
                WorkOrderId = new WorkOrderTag(WorkOrderTagId.WorkOrderId, TransferType.String);
                WorkOrderDesc = new WorkOrderTag(WorkOrderTagId.WorkOrderDesc, TransferType.String);
                WorkOrderNumber = new WorkOrderTag(WorkOrderTagId.WorkOrderNumber, TransferType.Integer);
                WorkOrderSourceName = new WorkOrderTag(WorkOrderTagId.WorkOrderSourceName, TransferType.String);

                // GetDiagnosisPackages
                GetDiagnosisPackages = new WorkOrderTag(WorkOrderTagId.GetDiagnosisPackages, TransferType.Dictionary);
                // OrganizationIds is created as a List, unlike OrganizationId, which is created as
                // a String.
                OrganizationIds = new WorkOrderTag(WorkOrderTagId.OrganizationIds, TransferType.List);
                OrganizationId = new WorkOrderTag(WorkOrderTagId.OrganizationId, TransferType.String);
                GetDiagnosisPackagesSuccess = new WorkOrderTag(WorkOrderTagId.GetDiagnosisPackagesSuccess, TransferType.Dictionary);

                // DiagnosisItem
                DiagnosisItem = new WorkOrderTag(WorkOrderTagId.DiagnosisItem, TransferType.Dictionary);
                DiagnosisItemId = new WorkOrderTag(WorkOrderTagId.DiagnosisItemId, TransferType.String);
                DiagnosisItemName = new WorkOrderTag(WorkOrderTagId.DiagnosisItemName, TransferType.String);
                DiagnosisItemDescription = new WorkOrderTag(WorkOrderTagId.DiagnosisItemDescription, TransferType.String);
                // DiagnosisItems is a List tag, created after the Dictionary tag DiagnosisItem and
                // its String field tags.
                DiagnosisItems = new WorkOrderTag(WorkOrderTagId.DiagnosisItems, TransferType.List);

                // DiagnosisPackage
                DiagnosisPackage = new WorkOrderTag(WorkOrderTagId.DiagnosisPackage, TransferType.Dictionary);
                DiagnosisPackageId = new WorkOrderTag(WorkOrderTagId.DiagnosisPackageId, TransferType.String);
                DiagnosisPackageName = new WorkOrderTag(WorkOrderTagId.DiagnosisPackageName, TransferType.String);
                DiagnosisPackageDescription = new WorkOrderTag(WorkOrderTagId.DiagnosisPackageDescription, TransferType.String);
                DiagnosisPackages = new WorkOrderTag(WorkOrderTagId.DiagnosisPackages, TransferType.List);

                // GetDiagnosisDoctors
                GetDiagnosisDoctors = new WorkOrderTag(WorkOrderTagId.GetDiagnosisDoctors, TransferType.Dictionary);

                // DiagnosisDoctor
                DiagnosisDoctor = new WorkOrderTag(WorkOrderTagId.DiagnosisDoctor, TransferType.Dictionary);
                DiagnosisDoctorId = new WorkOrderTag(WorkOrderTagId.DiagnosisDoctorId, TransferType.String);
                DiagnosisDoctorName = new WorkOrderTag(WorkOrderTagId.DiagnosisDoctorName, TransferType.String);
                GetDiagnosisDoctorsSuccess = new WorkOrderTag(WorkOrderTagId.GetDiagnosisDoctorsSuccess, TransferType.Dictionary);
                DiagnosisDoctors = new WorkOrderTag(WorkOrderTagId.DiagnosisDoctors, TransferType.List);

                // CreateWorkOrder
                CreateWorkOrder = new WorkOrderTag(WorkOrderTagId.CreateWorkOrder, TransferType.Dictionary);
                CreateWorkOrderSuccess = new WorkOrderTag(WorkOrderTagId.CreateWorkOrderSuccess, TransferType.Dictionary);
                WorkOrderPatient = new WorkOrderTag(WorkOrderTagId.WorkOrderPatient, TransferType.Dictionary);
                DiagnosisPackageIds = new WorkOrderTag(WorkOrderTagId.DiagnosisPackageIds, TransferType.List);
                // AppointmentTime is a DateTime tag, and the related AppointmentTimes tag created
                // later is a List.
                AppointmentTime = new WorkOrderTag(WorkOrderTagId.AppointmentTime, TransferType.DateTime);

                // LoadWorkOrders
                LoadWorkOrders = new WorkOrderTag(WorkOrderTagId.LoadWorkOrders, TransferType.Dictionary);
                LoadWorkOrdersSuccess = new WorkOrderTag(WorkOrderTagId.LoadWorkOrdersSuccess, TransferType.Dictionary);
                // WorkOrderFilter is created as a Dictionary, while its neighbours StartTime and
                // EndTime are DateTime tags.
                WorkOrderFilter = new WorkOrderTag(WorkOrderTagId.WorkOrderFilter, TransferType.Dictionary);
                StartTime = new WorkOrderTag(WorkOrderTagId.StartTime, TransferType.DateTime);
                EndTime = new WorkOrderTag(WorkOrderTagId.EndTime, TransferType.DateTime);

                // WorkOrders
                WorkOrder = new WorkOrderTag(WorkOrderTagId.WorkOrder, TransferType.Dictionary);
                // WorkOrderState is created as an Integer, and WorkOrderStates, created further
                // down, is a List.
                WorkOrderState = new WorkOrderTag(WorkOrderTagId.WorkOrderState, TransferType.Integer);
                WorkOrders = new WorkOrderTag(WorkOrderTagId.WorkOrders, TransferType.List);

                // RefreshWorkOrderState
                RefreshWorkOrderState = new WorkOrderTag(WorkOrderTagId.RefreshWorkOrderState, TransferType.Dictionary);

                // GetWorkOrder
                LoadWorkOrder = new WorkOrderTag(WorkOrderTagId.LoadWorkOrder, TransferType.Dictionary);
                LoadWorkOrderSuccess = new WorkOrderTag(WorkOrderTagId.LoadWorkOrderSuccess, TransferType.Dictionary);

                // Get Work Order ID By Patient Id
                AddOrGetWorkOrderByPatientId = new WorkOrderTag(WorkOrderTagId.AddOrGetWorkOrderByPatientId, TransferType.Dictionary);
                // GetWorkOrderIdSuccess is paired with AddOrGetWorkOrderByPatientId even though
                // the two names do not share a stem.
                GetWorkOrderIdSuccess = new WorkOrderTag(WorkOrderTagId.GetWorkOrderIdSuccess, TransferType.Dictionary);

                // Add Medical History Record
                CreateMedicalHistoryRecord = new WorkOrderTag(WorkOrderTagId.CreateMedicalHistoryRecord, TransferType.Dictionary);
                // PatientMedicalHistory is created as a String tag, between two Dictionary tags.
                PatientMedicalHistory = new WorkOrderTag(WorkOrderTagId.PatientMedicalHistory, TransferType.String);
                CreateMedicalHistoryRecordSuccess = new WorkOrderTag(WorkOrderTagId.CreateMedicalHistoryRecordSuccess, TransferType.Dictionary);

                // Get Patient Medical Record
                MedicalRecordId = new WorkOrderTag(WorkOrderTagId.MedicalRecordId, TransferType.String);
                GetPatientMedicalRecords = new WorkOrderTag(WorkOrderTagId.GetPatientMedicalRecords, TransferType.Dictionary);
                GetPatientMedicalRecordsSuccess = new WorkOrderTag(WorkOrderTagId.GetPatientMedicalRecordsSuccess, TransferType.Dictionary);
                MedicalRecord = new WorkOrderTag(WorkOrderTagId.MedicalRecord, TransferType.Dictionary);
                // MedicalRecords is created as a List, after the Dictionary tag MedicalRecord.
                MedicalRecords = new WorkOrderTag(WorkOrderTagId.MedicalRecords, TransferType.List);

                // Work Order Source
                WorkOrderSource = new WorkOrderTag(WorkOrderTagId.WorkOrderSource, TransferType.Integer);

                // Work Order Sources
                WorkOrderSources = new WorkOrderTag(WorkOrderTagId.WorkOrderSources, TransferType.List);

                // Work Order States
                WorkOrderStates = new WorkOrderTag(WorkOrderTagId.WorkOrderStates, TransferType.List);

                // TerminalIds
                TerminalIds = new WorkOrderTag(WorkOrderTagId.TerminalIds, TransferType.List);
                TerminalId = new WorkOrderTag(WorkOrderTagId.TerminalId, TransferType.String);
                SourceId = new WorkOrderTag(WorkOrderTagId.SourceId, TransferType.String);
                // SourceId and SourceName are String tags, while WorkOrderSource is created above
                // as an Integer.
                SourceName = new WorkOrderTag(WorkOrderTagId.SourceName, TransferType.String);

                // GetUsersByOrganization
                GetUsersByOrganization = new WorkOrderTag(WorkOrderTagId.GetUsersByOrganization, TransferType.Dictionary);
                GetUsersByOrganizationSuccess = new WorkOrderTag(WorkOrderTagId.GetUsersByOrganizationSuccess, TransferType.Dictionary);

                // RemoveWorkOrder
                RemoveWorkOrder = new WorkOrderTag(WorkOrderTagId.RemoveWorkOrder, TransferType.Dictionary);
                // RemoveWorkOrderResult is a Dictionary tag whose name ends in Result instead of
                // Success.
                RemoveWorkOrderResult = new WorkOrderTag(WorkOrderTagId.RemoveWorkOrderResult, TransferType.Dictionary);

                // GetAppointmentTimes
                GetAppointmentTimes = new WorkOrderTag(WorkOrderTagId.GetAppointmentTimes, TransferType.Dictionary);
                GetAppointmentTimesSuccess = new WorkOrderTag(WorkOrderTagId.GetAppointmentTimesSuccess, TransferType.Dictionary);
                // AppointmentTimes is a List tag, while AppointmentTime is a DateTime tag.
                AppointmentTimes = new WorkOrderTag(WorkOrderTagId.AppointmentTimes, TransferType.List);

                // CurrentServerDateTime
                CurrentServerDateTime = new WorkOrderTag(WorkOrderTagId.CurrentServerDateTime, TransferType.DateTime);

                // GetOrganizationExtendedInfo
                GetOrganizationExtendedInfo = new WorkOrderTag(WorkOrderTagId.GetOrganizationExtendedInfo, TransferType.Dictionary);
                GetOrganizationExtendedInfoSuccess = new WorkOrderTag(WorkOrderTagId.GetOrganizationExtendedInfoSuccess, TransferType.Dictionary);
                // MaxWorkOrderNumber is created as an Integer, like WorkOrderNumber.
                MaxWorkOrderNumber = new WorkOrderTag(WorkOrderTagId.MaxWorkOrderNumber, TransferType.Integer);

                // UpdateWorkOrder
                UpdateWorkOrder = new WorkOrderTag(WorkOrderTagId.UpdateWorkOrder, TransferType.Dictionary);
                // UpdateWorkOrder and UpdateWorkOrderSuccess are both Dictionary tags.
                UpdateWorkOrderSuccess = new WorkOrderTag(WorkOrderTagId.UpdateWorkOrderSuccess, TransferType.Dictionary);

                // Diagnosis Result
                LoadDiagnosisResultsByWorkOrderId = new WorkOrderTag(WorkOrderTagId.LoadDiagnosisResultsByWorkOrderId, TransferType.Dictionary);

                // Diagnosis Package with Terminal Id
                UserId = new WorkOrderTag(WorkOrderTagId.UserId, TransferType.String);
                // LoadDiagnosisPackagesWithTerminalId has its own WorkOrderTagId, separate from
                // GetDiagnosisPackages, so the two are distinct tags.
                LoadDiagnosisPackagesWithTerminalId = new WorkOrderTag(WorkOrderTagId.LoadDiagnosisPackagesWithTerminalId, TransferType.Dictionary);
                LoadDiagnosisPackagesWithTerminalIdSuccess = new WorkOrderTag(WorkOrderTagId.LoadDiagnosisPackagesWithTerminalIdSuccess, TransferType.Dictionary);
                DiagnosisPackageInfo = new WorkOrderTag(WorkOrderTagId.DiagnosisPackageInfo, TransferType.Dictionary);

                // FindPatientName w/ filters
                FindPatientName = new WorkOrderTag(WorkOrderTagId.FindPatientName, TransferType.Dictionary);
                // FindPatientNameResult is a Dictionary tag named with Result, like
                // RemoveWorkOrderResult.
                FindPatientNameResult = new WorkOrderTag(WorkOrderTagId.FindPatientNameResult, TransferType.Dictionary);

                // The flag is set only after all assignments above. If any WorkOrderTag
                // constructor throws, the flag stays false and the next call runs the whole block
                // again, rebuilding tags that were already assigned.
                _initialized = true;
            }
        } //End of initialize tags

    }
}
