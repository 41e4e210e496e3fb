/*
 * Defines, as static properties, the tag objects that name remote medical messages and the fields
 * inside them. InitializeTags builds each tag once from a RemedicalTagId and a TransferType that
 * fixes how its value is carried: Dictionary for messages and nested records, List for
 * collections, and String, Integer, Bool, Double, DateTime or Binary for single values. Message
 * classes such as the URL results pass these tags to DictionaryMessage and AddMessage and compare
 * incoming tags against them. InitializeTags therefore has to run before any such message is built
 * or converted, because until then every property reads null.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The message tags of the remote medical (exam records, exam data, comments). Every property
    /// stays null until InitializeTags has run.
    /// </summary>
    internal class RemedicalTags
    {
        /// <summary>
        /// Starts false and is set only by InitializeTags, after every property has been assigned.
        /// Any later call sees true and skips the whole block.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// The setters are private, so only InitializeTags assigns these tags. Other code can read
        /// them but cannot replace one with a tag of its own.
        /// </summary>
        public static MessageTag ID { get; private set; }
        public static MessageTag Name { get; private set; }
        public static MessageTag Password { get; private set; }
        public static MessageTag NickName { get; private set; }
        public static MessageTag LastName { get; private set; }
        public static MessageTag FirstName { get; private set; }
        public static MessageTag UserType { get; private set; }
        public static MessageTag UserPermission { get; private set; }
        /// <summary>
        /// Organizations and Terminals are List tags, so each names a collection. OrganizationId
        /// and TerminalId further down are String tags that carry one value.
        /// </summary>
        public static MessageTag Organizations { get; private set; }
        public static MessageTag Terminals { get; private set; }
        public static MessageTag RdAccountId { get; private set; }
        /// <summary>
        /// PageIndex, PageSize and TotalCount are built as Integer tags, Keyword as a String tag,
        /// and LoadAll as a Bool tag.
        /// </summary>
        public static MessageTag PageIndex { get; private set; }
        public static MessageTag PageSize { get; private set; }
        public static MessageTag Keyword { get; private set; }
        public static MessageTag LoadAll { get; private set; }
        public static MessageTag TotalCount { get; private set; }
        /// <summary>
        /// TerminalDataComment is a Dictionary tag. The tags after it carry single values: the
        /// comment id and description are strings, Score is the only Double tag in the class, and
        /// ModifyTime and TerminalDataCommentCreateTime are DateTime.
        /// </summary>
        public static MessageTag TerminalDataComment { get; private set; }
        public static MessageTag TerminalDataCommentId { get; private set; }
        public static MessageTag TerminalDataCommentDesc { get; private set; }
        public static MessageTag Score { get; private set; }
        public static MessageTag ModifyTime { get; private set; }
        public static MessageTag TerminalDataCommentCreateTime { get; private set; }
        /// <summary>
        /// RemedicalUserInfo and Carotid3DInfo are Dictionary tags. The two Carotid3D file tokens
        /// are strings, and CarotidScanDirection and CarotidScanType are integers.
        /// </summary>
        public static MessageTag RemedicalUserInfo { get; private set; }
        public static MessageTag ReportCode { get; private set; }
        public static MessageTag Carotid3DInfo { get; private set; }
        public static MessageTag Carotid3DSurfaceFileToken { get; private set; }
        public static MessageTag Carotid3DMdlFileToken { get; private set; }
        public static MessageTag CarotidScanDirection { get; private set; }
        public static MessageTag CarotidScanType { get; private set; }
        /// <summary>
        /// The patient record data request exists as three Dictionary tags:
        /// GetPatientRecordDatasRequest, GetPatientRecordDatasRequest2 and
        /// GetPatientRecordDatasRequest3. The success answer likewise has three. Each is built from
        /// its own RemedicalTagId, so each is a separate tag object.
        /// </summary>
        public static MessageTag GetPatientRecordDatasRequest { get; private set; }
        public static MessageTag TerminalRecordId { get; private set; }
        public static MessageTag NeedCheckRecord { get; private set; }
        /// <summary>
        /// RemedicalTags.CreateTime is built from RemedicalTagId, while TerminalTags.CreateTime is
        /// built from TerminalTagId. The two are distinct objects even though both carry a
        /// DateTime.
        /// </summary>
        public static MessageTag CreateTime { get; private set; }
        public static MessageTag GetPatientRecordDatasRequest2 { get; private set; }
        public static MessageTag GetPatientRecordDatasRequest3 { get; private set; }
        public static MessageTag GetPatientRecordDatasSuccess { get; private set; }
        /// <summary>
        /// TerminalDatas is a List tag and Valid a Bool tag. Both are built alongside the patient
        /// record data success tags.
        /// </summary>
        public static MessageTag TerminalDatas { get; private set; }
        public static MessageTag Valid { get; private set; }
        public static MessageTag GetPatientRecordDatasSuccess2 { get; private set; }
        public static MessageTag GetPatientRecordDatasSuccess3 { get; private set; }
        /// <summary>
        /// TerminalDataId carries one string, TerminalDataIds a list of them, and PreviewImages is
        /// a List tag. GetPreviewImages and GetPreviewImagesSuccess are Dictionary tags.
        /// </summary>
        public static MessageTag GetPreviewImages { get; private set; }
        public static MessageTag TerminalDataId { get; private set; }
        public static MessageTag TerminalDataIds { get; private set; }
        public static MessageTag GetPreviewImagesSuccess { get; private set; }
        public static MessageTag PreviewImages { get; private set; }
        public static MessageTag GetTerminalData { get; private set; }
        public static MessageTag GetTerminalDatas { get; private set; }
        /// <summary>
        /// CheckFinishedTerminalRecord, CheckToDoTerminalRecord, DeleteFinishedTerminalRecord,
        /// TerminalRecord and FinishTerminalRecord are all Dictionary tags. PatientId, ExamId and
        /// AccessionNumber are strings, and HasCarotid3D is a Bool.
        /// </summary>
        public static MessageTag CheckFinishedTerminalRecord { get; private set; }
        public static MessageTag CheckToDoTerminalRecord { get; private set; }
        public static MessageTag DeleteFinishedTerminalRecord { get; private set; }
        public static MessageTag TerminalRecord { get; private set; }
        public static MessageTag PatientId { get; private set; }
        public static MessageTag ExamId { get; private set; }
        public static MessageTag AccessionNumber { get; private set; }
        public static MessageTag HasCarotid3D { get; private set; }
        public static MessageTag FinishTerminalRecord { get; private set; }
        /// <summary>
        /// GetTerminalRecords1 and GetTerminalRecords, each with its own Success tag, are four
        /// separate Dictionary tags with separate ids. TerminalRecords is a List tag and
        /// LastUpdateDateTime a DateTime tag.
        /// </summary>
        public static MessageTag GetTerminalRecords1 { get; private set; }
        public static MessageTag RecordFilter { get; private set; }
        public static MessageTag GetTerminalRecords1Success { get; private set; }
        public static MessageTag TerminalRecords { get; private set; }
        public static MessageTag LastUpdateDateTime { get; private set; }
        public static MessageTag GetTerminalRecords { get; private set; }
        public static MessageTag GetTerminalRecordsSuccess { get; private set; }
        public static MessageTag ObtainTerminalRecord { get; private set; }
        /// <summary>
        /// StartDateTime and EndDateTime are DateTime tags, TerminalRecordFilterType is an Integer
        /// tag, and IsFilterByCurrentUser is a Bool tag.
        /// </summary>
        public static MessageTag StartDateTime { get; private set; }
        public static MessageTag EndDateTime { get; private set; }
        public static MessageTag TerminalRecordFilterType { get; private set; }
        public static MessageTag IsFilterByCurrentUser { get; private set; }
        public static MessageTag OrganizationId { get; private set; }
        public static MessageTag OrganizationIds { get; private set; }
        public static MessageTag TerminalId { get; private set; }
        public static MessageTag TerminalIds { get; private set; }
        /// <summary>
        /// UserTerminalRecord is a Dictionary tag. CommentCount and ReportCount are Integer tags.
        /// </summary>
        public static MessageTag UserTerminalRecord { get; private set; }
        public static MessageTag CommentCount { get; private set; }
        public static MessageTag ReportCount { get; private set; }
        /// <summary>
        /// GetExamRecord and GetExamRecord1 are two distinct request tags with separate ids. Only
        /// one result tag, GetExamRecordResult, is declared for them.
        /// </summary>
        public static MessageTag GetExamRecord { get; private set; }
        public static MessageTag GetExamRecord1 { get; private set; }
        public static MessageTag GetExamRecordResult { get; private set; }
        public static MessageTag TerminalDescription { get; private set; }
        public static MessageTag OrganizationDescription { get; private set; }
        /// <summary>
        /// TerminalData and TerminalData2 are both Dictionary tags with separate ids. DataType is
        /// an Integer tag and Application a String tag.
        /// </summary>
        public static MessageTag TerminalData { get; private set; }
        public static MessageTag TerminalData2 { get; private set; }
        public static MessageTag DataType { get; private set; }
        public static MessageTag Application { get; private set; }
        public static MessageTag PreviewFileToken { get; private set; }
        /// <summary>
        /// TerminalDataFiles is a List tag and TerminalDataFile a Dictionary tag. The file id and
        /// FileName are strings, and ImageQuality is an Integer.
        /// </summary>
        public static MessageTag TerminalDataFiles { get; private set; }
        public static MessageTag TerminalDataFile { get; private set; }
        public static MessageTag TerminalDataFileId { get; private set; }
        public static MessageTag FileName { get; private set; }
        public static MessageTag ImageQuality { get; private set; }
        public static MessageTag TerminalDataComments { get; private set; }
        public static MessageTag PreviewImage { get; private set; }
        /// <summary>
        /// PreviewImageData is the only Binary tag in the class. PreviewImage, built just before
        /// it, is a Dictionary tag.
        /// </summary>
        public static MessageTag PreviewImageData { get; private set; }
        public static MessageTag UserId { get; private set; }
        /// <summary>
        /// Each URL lookup has a request tag and a result tag, all Dictionary. The shared ServerUrl
        /// String tag is the one element that both GetTerminalDataTargetUrlResult and
        /// GetDisplayServerUrlResult write and read.
        /// </summary>
        public static MessageTag GetTerminalDataTargetUrl { get; private set; }
        public static MessageTag GetTerminalDataTargetUrlResult { get; private set; }
        public static MessageTag GetDisplayServerUrl { get; private set; }
        public static MessageTag GetDisplayServerUrlResult { get; private set; }
        public static MessageTag ServerUrl { get; private set; }
        /// <summary>
        /// Adding and updating a comment each have a request tag and a Success tag.
        /// DeleteTerminalDataComment is declared as a single Dictionary tag.
        /// </summary>
        public static MessageTag AddTerminalDataComment { get; private set; }
        public static MessageTag AddTerminalDataCommentSuccess { get; private set; }
        public static MessageTag UpdateTerminalDataComment { get; private set; }
        public static MessageTag UpdateTerminalDataCommentSuccess { get; private set; }
        public static MessageTag DeleteTerminalDataComment { get; private set; }

        /// <summary>
        /// Builds every tag in declaration order, and may be called any number of times. Only the
        /// first call that runs to the end assigns anything, so the tag objects it creates are the
        /// ones every message shares from then on.
        /// </summary>
        internal static void InitializeTags()
        {
            // For example, the first call finds _initialized false, assigns all properties and
            // sets the flag. A second call finds it true and returns at once, leaving ServerUrl
            // and every other property as the same objects as before.
            if (!_initialized)
            {
                // Each tag pairs its id with a TransferType that matches the element kind the
                // messages use. For example, ServerUrl is built as String here, and both URL
                // results write a StringElement under it.
                ID = new RemedicalTag(RemedicalTagId.ID, TransferType.String);
                Name = new RemedicalTag(RemedicalTagId.Name, TransferType.String);
                Password = new RemedicalTag(RemedicalTagId.Password, TransferType.String);
                NickName = new RemedicalTag(RemedicalTagId.NickName, TransferType.String);
                LastName = new RemedicalTag(RemedicalTagId.LastName, TransferType.String);
                FirstName = new RemedicalTag(RemedicalTagId.FirstName, TransferType.String);
                // UserType and UserPermission are built as Integer tags, so the values placed
                // under them are whole numbers rather than strings.
                UserType = new RemedicalTag(RemedicalTagId.UserType, TransferType.Integer);
                UserPermission = new RemedicalTag(RemedicalTagId.UserPermission, TransferType.Integer);
                Organizations = new RemedicalTag(RemedicalTagId.Organizations, TransferType.List);
                Terminals = new RemedicalTag(RemedicalTagId.Terminals, TransferType.List);
                RdAccountId = new RemedicalTag(RemedicalTagId.RdAccountId, TransferType.String);
                PageIndex = new RemedicalTag(RemedicalTagId.PageIndex, TransferType.Integer);
                PageSize = new RemedicalTag(RemedicalTagId.PageSize, TransferType.Integer);
                Keyword = new RemedicalTag(RemedicalTagId.Keyword, TransferType.String);
                LoadAll = new RemedicalTag(RemedicalTagId.LoadAll, TransferType.Bool);
                TotalCount = new RemedicalTag(RemedicalTagId.TotalCount, TransferType.Integer);
                // TerminalDataComment is built as a Dictionary tag so that it can hold the comment
                // fields assigned after it as nested elements.
                TerminalDataComment = new RemedicalTag(RemedicalTagId.TerminalDataComment, TransferType.Dictionary);
                TerminalDataCommentId = new RemedicalTag(RemedicalTagId.TerminalDataCommentId, TransferType.String);
                TerminalDataCommentDesc = new RemedicalTag(RemedicalTagId.TerminalDataCommentDesc, TransferType.String);
                // Score is built with TransferType.Double, the only Double tag in the class.
                Score = new RemedicalTag(RemedicalTagId.Score, TransferType.Double);
                ModifyTime = new RemedicalTag(RemedicalTagId.ModifyTime, TransferType.DateTime);
                TerminalDataCommentCreateTime = new RemedicalTag(RemedicalTagId.TerminalDataCommentCreateTime, TransferType.DateTime);
                RemedicalUserInfo = new RemedicalTag(RemedicalTagId.RemedicalUserInfo, TransferType.Dictionary);
                ReportCode = new RemedicalTag(RemedicalTagId.ReportCode, TransferType.String);
                Carotid3DInfo = new RemedicalTag(RemedicalTagId.Carotid3DInfo, TransferType.Dictionary);
                Carotid3DSurfaceFileToken = new RemedicalTag(RemedicalTagId.Carotid3DSurfaceFileToken, TransferType.String);
                Carotid3DMdlFileToken = new RemedicalTag(RemedicalTagId.Carotid3DMdlFileToken, TransferType.String);
                CarotidScanDirection = new RemedicalTag(RemedicalTagId.CarotidScanDirection, TransferType.Integer);
                CarotidScanType = new RemedicalTag(RemedicalTagId.CarotidScanType, TransferType.Integer);
                // The three request variants and three success variants are built from six
                // different RemedicalTagId values, so no two of them share an id.
                GetPatientRecordDatasRequest = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasRequest, TransferType.Dictionary);
                TerminalRecordId = new RemedicalTag(RemedicalTagId.TerminalRecordId, TransferType.String);
                NeedCheckRecord = new RemedicalTag(RemedicalTagId.NeedCheckRecord, TransferType.Bool);
                CreateTime = new RemedicalTag(RemedicalTagId.CreateTime, TransferType.DateTime);
                GetPatientRecordDatasRequest2 = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasRequest2, TransferType.Dictionary);
                GetPatientRecordDatasRequest3 = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasRequest3, TransferType.Dictionary);
                GetPatientRecordDatasSuccess = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasSuccess, TransferType.Dictionary);
                TerminalDatas = new RemedicalTag(RemedicalTagId.TerminalDatas, TransferType.List);
                Valid = new RemedicalTag(RemedicalTagId.Valid, TransferType.Bool);
                GetPatientRecordDatasSuccess2 = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasSuccess2, TransferType.Dictionary);
                GetPatientRecordDatasSuccess3 = new RemedicalTag(RemedicalTagId.GetPatientRecordDatasSuccess3, TransferType.Dictionary);
                GetPreviewImages = new RemedicalTag(RemedicalTagId.GetPreviewImages, TransferType.Dictionary);
                TerminalDataId = new RemedicalTag(RemedicalTagId.TerminalDataId, TransferType.String);
                TerminalDataIds = new RemedicalTag(RemedicalTagId.TerminalDataIds, TransferType.List);
                GetPreviewImagesSuccess = new RemedicalTag(RemedicalTagId.GetPreviewImagesSuccess, TransferType.Dictionary);
                PreviewImages = new RemedicalTag(RemedicalTagId.PreviewImages, TransferType.List);
                GetTerminalData = new RemedicalTag(RemedicalTagId.GetTerminalData, TransferType.Dictionary);
                GetTerminalDatas = new RemedicalTag(RemedicalTagId.GetTerminalDatas, TransferType.Dictionary);
                CheckFinishedTerminalRecord = new RemedicalTag(RemedicalTagId.CheckFinishedTerminalRecord, TransferType.Dictionary);
                CheckToDoTerminalRecord = new RemedicalTag(RemedicalTagId.CheckToDoTerminalRecord, TransferType.Dictionary);
                DeleteFinishedTerminalRecord = new RemedicalTag(RemedicalTagId.DeleteFinishedTerminalRecord, TransferType.Dictionary);
                TerminalRecord = new RemedicalTag(RemedicalTagId.TerminalRecord, TransferType.Dictionary);
                PatientId = new RemedicalTag(RemedicalTagId.PatientId, TransferType.String);
                ExamId = new RemedicalTag(RemedicalTagId.ExamId, TransferType.String);
                AccessionNumber = new RemedicalTag(RemedicalTagId.AccessionNumber, TransferType.String);
                HasCarotid3D = new RemedicalTag(RemedicalTagId.HasCarotid3D, TransferType.Bool);
                FinishTerminalRecord = new RemedicalTag(RemedicalTagId.FinishTerminalRecord, TransferType.Dictionary);
                GetTerminalRecords1 = new RemedicalTag(RemedicalTagId.GetTerminalRecords1, TransferType.Dictionary);
                RecordFilter = new RemedicalTag(RemedicalTagId.RecordFilter, TransferType.Dictionary);
                GetTerminalRecords1Success = new RemedicalTag(RemedicalTagId.GetTerminalRecords1Success, TransferType.Dictionary);
                TerminalRecords = new RemedicalTag(RemedicalTagId.TerminalRecords, TransferType.List);
                LastUpdateDateTime = new RemedicalTag(RemedicalTagId.LastUpdateDateTime, TransferType.DateTime);
                GetTerminalRecords = new RemedicalTag(RemedicalTagId.GetTerminalRecords, TransferType.Dictionary);
                GetTerminalRecordsSuccess = new RemedicalTag(RemedicalTagId.GetTerminalRecordsSuccess, TransferType.Dictionary);
                ObtainTerminalRecord = new RemedicalTag(RemedicalTagId.ObtainTerminalRecord, TransferType.Dictionary);
                StartDateTime = new RemedicalTag(RemedicalTagId.StartDateTime, TransferType.DateTime);
                EndDateTime = new RemedicalTag(RemedicalTagId.EndDateTime, TransferType.DateTime);
                TerminalRecordFilterType = new RemedicalTag(RemedicalTagId.TerminalRecordFilterType, TransferType.Integer);
                IsFilterByCurrentUser = new RemedicalTag(RemedicalTagId.IsFilterByCurrentUser, TransferType.Bool);
                OrganizationId = new RemedicalTag(RemedicalTagId.OrganizationId, TransferType.String);
                OrganizationIds = new RemedicalTag(RemedicalTagId.OrganizationIds, TransferType.List);
                TerminalId = new RemedicalTag(RemedicalTagId.TerminalId, TransferType.String);
                TerminalIds = new RemedicalTag(RemedicalTagId.TerminalIds, TransferType.List);
                UserTerminalRecord = new RemedicalTag(RemedicalTagId.UserTerminalRecord, TransferType.Dictionary);
                CommentCount = new RemedicalTag(RemedicalTagId.CommentCount, TransferType.Integer);
                ReportCount = new RemedicalTag(RemedicalTagId.ReportCount, TransferType.Integer);
                GetExamRecord = new RemedicalTag(RemedicalTagId.GetExamRecord, TransferType.Dictionary);
                GetExamRecord1 = new RemedicalTag(RemedicalTagId.GetExamRecord1, TransferType.Dictionary);
                GetExamRecordResult = new RemedicalTag(RemedicalTagId.GetExamRecordResult, TransferType.Dictionary);
                TerminalDescription = new RemedicalTag(RemedicalTagId.TerminalDescription, TransferType.String);
                OrganizationDescription = new RemedicalTag(RemedicalTagId.OrganizationDescription, TransferType.String);
                TerminalData = new RemedicalTag(RemedicalTagId.TerminalData, TransferType.Dictionary);
                TerminalData2 = new RemedicalTag(RemedicalTagId.TerminalData2, TransferType.Dictionary);
                DataType = new RemedicalTag(RemedicalTagId.DataType, TransferType.Integer);
                Application = new RemedicalTag(RemedicalTagId.Application, TransferType.String);
                PreviewFileToken = new RemedicalTag(RemedicalTagId.PreviewFileToken, TransferType.String);
                TerminalDataFiles = new RemedicalTag(RemedicalTagId.TerminalDataFiles, TransferType.List);
                TerminalDataFile = new RemedicalTag(RemedicalTagId.TerminalDataFile, TransferType.Dictionary);
                TerminalDataFileId = new RemedicalTag(RemedicalTagId.TerminalDataFileId, TransferType.String);
                FileName = new RemedicalTag(RemedicalTagId.FileName, TransferType.String);
                ImageQuality = new RemedicalTag(RemedicalTagId.ImageQuality, TransferType.Integer);
                TerminalDataComments = new RemedicalTag(RemedicalTagId.TerminalDataComments, TransferType.List);
                PreviewImage = new RemedicalTag(RemedicalTagId.PreviewImage, TransferType.Dictionary);
                // PreviewImageData is built with TransferType.Binary, the only binary kind used
                // here. The other preview tags are Dictionary or List.
                PreviewImageData = new RemedicalTag(RemedicalTagId.PreviewImageData, TransferType.Binary);
                UserId = new RemedicalTag(RemedicalTagId.UserId, TransferType.String);
                GetTerminalDataTargetUrl = new RemedicalTag(RemedicalTagId.GetTerminalDataTargetUrl, TransferType.Dictionary);
                GetTerminalDataTargetUrlResult = new RemedicalTag(RemedicalTagId.GetTerminalDataTargetUrlResult, TransferType.Dictionary);
                GetDisplayServerUrl = new RemedicalTag(RemedicalTagId.GetDisplayServerUrl, TransferType.Dictionary);
                GetDisplayServerUrlResult = new RemedicalTag(RemedicalTagId.GetDisplayServerUrlResult, TransferType.Dictionary);
                // ServerUrl is a String tag. Both URL result messages build their single
                // StringElement with it, and the string they carry is described there as
                // host:port.
                ServerUrl = new RemedicalTag(RemedicalTagId.ServerUrl, TransferType.String);
                AddTerminalDataComment = new RemedicalTag(RemedicalTagId.AddTerminalDataComment, TransferType.Dictionary);
                AddTerminalDataCommentSuccess = new RemedicalTag(RemedicalTagId.AddTerminalDataCommentSuccess, TransferType.Dictionary);
                UpdateTerminalDataComment = new RemedicalTag(RemedicalTagId.UpdateTerminalDataComment, TransferType.Dictionary);
                UpdateTerminalDataCommentSuccess = new RemedicalTag(RemedicalTagId.UpdateTerminalDataCommentSuccess, TransferType.Dictionary);
                DeleteTerminalDataComment = new RemedicalTag(RemedicalTagId.DeleteTerminalDataComment, TransferType.Dictionary);
                // The flag is set only after the last assignment. If a constructor above throws,
                // the flag stays false and the next call starts the assignments again from the
                // top.
                _initialized = true;
            }
        }
    }
}
