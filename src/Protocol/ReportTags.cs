/*
 * Holds one shared MessageTag per report protocol field or message. Each tag pairs a ReportTagId
 * member with the TransferType its value travels as. The properties stay null until InitializeTags
 * runs, so it must be called before any property is read. A boolean flag turns later calls into
 * no-ops, which leaves the first set of instances in place. Envelopes and nested records use
 * Dictionary, collections use List, and single fields use String, Integer, Float, Bool, DateTime
 * or Binary.
 */
namespace Alsaren.miviVel.Protocol
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// Enumerate all the transaction message tag.
    /// </summary>
    internal static class ReportTags
    {
        /// <summary>
        /// Prevent redundant call the function InitializeTags.
        /// </summary>
        private static bool _initialized;

        #region Properties

        /// <summary>
        /// Requests and their replies come in pairs, such as FindDiagnosisResult and
        /// FindDiagnosisResultSuccess, or GetStorageServer and GetStorageServerResult.
        /// InitializeTags builds both halves of each pair as Dictionary tags, so each one carries
        /// nested field tags rather than a single value.
        /// </summary>
        public static MessageTag FindDiagnosisResult { get; private set; }

        public static MessageTag FindDiagnosisResultSuccess { get; private set; }

        /// <summary>
        /// Built as a Dictionary tag, like ReportInfo below, so it groups field tags instead of
        /// holding one value.
        /// </summary>
        public static MessageTag DiagnosisResult { get; private set; }

        public static MessageTag ReportInfo { get; private set; }

        public static MessageTag TerminalName { get; private set; }

        public static MessageTag ExamId { get; private set; }

        public static MessageTag AccessionNumber { get; private set; }

        public static MessageTag TemplateName { get; private set; }

        public static MessageTag Title { get; private set; }

        /// <summary>
        /// An Integer tag, while Birthday further down is a DateTime tag. The two are separate
        /// fields, and this class does not compute either one from the other.
        /// </summary>
        public static MessageTag Age { get; private set; }

        /// <summary>
        /// ExamDate, UpdateTime and CreateTime are all DateTime tags.
        /// </summary>
        public static MessageTag ExamDate { get; private set; }

        public static MessageTag UpdateTime { get; private set; }

        public static MessageTag Descriptions { get; private set; }

        public static MessageTag Summary { get; private set; }

        public static MessageTag OperatorPhysician { get; private set; }

        public static MessageTag PerformingPhysician { get; private set; }

        public static MessageTag ReferringPhysician { get; private set; }

        /// <summary>
        /// Images is a List tag. ReportImageInfo is a Dictionary tag whose siblings are ImageName
        /// (String), ImageBuffer (Binary) and ImageType (Integer).
        /// </summary>
        public static MessageTag Images { get; private set; }

        public static MessageTag ReportImageInfo { get; private set; }

        public static MessageTag ImageName { get; private set; }

        public static MessageTag ImageBuffer { get; private set; }

        public static MessageTag ImageType { get; private set; }

        /// <summary>
        /// Declared here but assigned later in InitializeTags, next to CreateUserId. Assignment
        /// order does not matter because each statement only constructs its own tag. A new property
        /// still needs its own assignment line there, or it stays null.
        /// </summary>
        public static MessageTag ExamDataId { get; private set; }

        public static MessageTag GetReportFile { get; private set; }

        public static MessageTag GetReportFileSuccess { get; private set; }

        public static MessageTag AddReportImage { get; private set; }

        public static MessageTag AddReportImageSuccess { get; private set; }

        /// <summary>
        /// A String tag, unlike ImageBuffer, which is typed Binary.
        /// </summary>
        public static MessageTag FileToken { get; private set; }

        public static MessageTag AddReport { get; private set; }

        public static MessageTag RdAccountId { get; private set; }

        public static MessageTag TerminalRecordId { get; private set; }

        public static MessageTag AddReportSuccess { get; private set; }

        public static MessageTag ReportCode { get; private set; }

        /// <summary>
        /// ServerAddress is a String tag and ServerPort is an Integer tag, so a host and port
        /// travel as two fields. ServerUrl and StorageServerUrl are each a single String tag.
        /// </summary>
        public static MessageTag ServerAddress { get; private set; }

        public static MessageTag ServerPort { get; private set; }

        public static MessageTag GetFinishedReportSuccess { get; private set; }

        public static MessageTag CreateTime { get; private set; }

        public static MessageTag Reports { get; private set; }

        public static MessageTag UpdateReport { get; private set; }

        public static MessageTag UpdateReportSuccess { get; private set; }

        public static MessageTag GetReport { get; private set; }

        public static MessageTag GetReportSuccess { get; private set; }

        public static MessageTag GetReports { get; private set; }

        public static MessageTag GetReportsSuccess { get; private set; }

        /// <summary>
        /// Declared ahead of PatientInfo but assigned after PatientId in InitializeTags; the order
        /// has no effect on the result.
        /// </summary>
        public static MessageTag FirstName { get; private set; }

        public static MessageTag LastName { get; private set; }

        /// <summary>
        /// PatientInfo and the three variants that follow (PatientGYNInfo, PatientOBInfo,
        /// PatientURInfo) are all Dictionary tags, so each groups its own field tags.
        /// </summary>
        public static MessageTag PatientInfo { get; private set; }

        public static MessageTag PatientGYNInfo { get; private set; }

        public static MessageTag PatientOBInfo { get; private set; }

        public static MessageTag PatientURInfo { get; private set; }

        public static MessageTag PatientId { get; private set; }

        public static MessageTag Birthday { get; private set; }

        /// <summary>
        /// IsMale is the only tag in this class typed Bool.
        /// </summary>
        public static MessageTag IsMale { get; private set; }

        /// <summary>
        /// Height, Weight, PPSACoefficient and PSA are the Float tags among the patient fields.
        /// </summary>
        public static MessageTag Height { get; private set; }

        public static MessageTag Weight { get; private set; }

        public static MessageTag FetusNumber { get; private set; }

        /// <summary>
        /// A DateTime tag, like EstimateDueDate and LMP.
        /// </summary>
        public static MessageTag BBT { get; private set; }

        public static MessageTag EstimateDueDate { get; private set; }

        public static MessageTag GestationalAge { get; private set; }

        public static MessageTag GestationalAgeOrigin { get; private set; }

        public static MessageTag AB { get; private set; }

        public static MessageTag Ectopic { get; private set; }

        public static MessageTag Gravida { get; private set; }

        public static MessageTag LMP { get; private set; }

        public static MessageTag Para { get; private set; }

        public static MessageTag PPSACoefficient { get; private set; }

        public static MessageTag PSA { get; private set; }

        public static MessageTag Identification { get; private set; }

        public static MessageTag ReportId { get; private set; }

        public static MessageTag GetStorageServer { get; private set; }

        public static MessageTag GetStorageServerResult { get; private set; }

        public static MessageTag StorageServerUrl { get; private set; }

        public static MessageTag DiagnosisResultId { get; private set; }

        /// <summary>
        /// Typed Dictionary rather than String or Binary, so the signature arrives as a nested
        /// group of tags.
        /// </summary>
        public static MessageTag DigitalSignature { get; private set; }

        public static MessageTag CreateUserId { get; private set; }

        public static MessageTag ServerUrl { get; private set; }

        public static MessageTag GetReportServersRequest { get; private set; }

        public static MessageTag GetReportServersResult { get; private set; }

        /// <summary>
        /// ServerTypes is a List tag and ServerType an Integer tag. ServerInfos (List) and
        /// ServerInfoMessage (Dictionary) follow the same list-and-item pattern.
        /// </summary>
        public static MessageTag ServerTypes { get; private set; }

        public static MessageTag ServerType { get; private set; }

        public static MessageTag ServerInfoMessage { get; private set; }

        public static MessageTag ServerInfos { get; private set; }

        public static MessageTag NewAddReport { get; private set; }

        public static MessageTag NewReportInfo { get; private set; }

        /// <summary>
        /// A String tag, separate from TemplateName, which is also String. The two carry distinct
        /// ReportTagId members.
        /// </summary>
        public static MessageTag Template { get; private set; }

        /// <summary>
        /// Dictionary tag for one element value. ReportElementValueMessages is the List tag beside
        /// it, ReportElementTag is a Dictionary, and the plain ReportElementValue is a String.
        /// </summary>
        public static MessageTag ReportElementValueMessage { get; private set; }

        public static MessageTag ReportElementValueMessages { get; private set; }

        public static MessageTag ReportElementTag { get; private set; }

        public static MessageTag ReportElementValue { get; private set; }

        public static MessageTag NewUpdateReport { get; private set; }

        public static MessageTag NewGetReport { get; private set; }

        public static MessageTag ElementTagId { get; private set; }

        public static MessageTag ElementTagName { get; private set; }

        /// <summary>
        /// Assigned from ReportTagId.ReporTextElementValueMessage, whose spelling differs from this
        /// property name, so a text search for one name will not find the other.
        /// </summary>
        public static MessageTag ReportTextElementValueMessage { get; private set; }

        public static MessageTag ReportTextElementValue { get; private set; }

        public static MessageTag ReportElement { get; private set; }

        public static MessageTag NewGetReportsSuccess { get; private set; }

        public static MessageTag NewGetReportsRequest { get; private set; }

        /// <summary>
        /// Each typed element group pairs a Dictionary message tag with a value tag of the matching
        /// type: Integer, Float, Binary for the buffer image, DateTime, and String for the file.
        /// These members are internal rather than public, which changes nothing here because the
        /// class itself is internal.
        /// </summary>
        internal static MessageTag ReportIntegerElementValueMessage { get; private set; }

        internal static MessageTag ReportIntegerElementValue { get; private set; }

        internal static MessageTag ReportFloatElementValueMessage { get; private set; }

        internal static MessageTag ReportFloatElementValue { get; private set; }

        internal static MessageTag ReportBufferImageElementValueMessage { get; private set; }

        internal static MessageTag ReportBufferImageElementValue { get; private set; }

        internal static MessageTag ReportDateTimeElementValueMessage { get; private set; }

        internal static MessageTag ReportDateTimeElementValue { get; private set; }

        internal static MessageTag ReportFileElementValueMessage { get; private set; }

        internal static MessageTag ReportFileElementValue { get; private set; }

        /// <summary>
        /// The image-list and string-list groups have no single value tag. Their Dictionary message
        /// tags sit beside the List tags ReportImageListMessages and ReportStringListMessages, and
        /// PreviewImages is another List tag.
        /// </summary>
        internal static MessageTag ReportImageListElementValueMessage { get; private set; }

        internal static MessageTag ReportImageListMessages { get; private set; }

        internal static MessageTag PreviewImages { get; private set; }

        internal static MessageTag ReportStringListMessages { get; private set; }

        internal static MessageTag ReportStringListElementValueMessage { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Provide the initialization of all message tags.
        /// </summary>
        internal static void InitializeTags()
        {
            // When the flag is already true, nothing is reassigned, so tag references obtained
            // earlier stay the same objects. If any constructor throws partway through, the flag
            // stays false and the next call rebuilds every tag from the start.
            if (!_initialized)
            {
                // Each line passes a ReportTagId member and a TransferType to ReportTag and stores
                // the result through the private setter as a MessageTag. StorageTag in this
                // document follows the same id-plus-type constructor shape.
                FindDiagnosisResult = new ReportTag(ReportTagId.FindDiagnosisResult, TransferType.Dictionary);
                FindDiagnosisResultSuccess = new ReportTag(ReportTagId.FindDiagnosisResultSuccess, TransferType.Dictionary);
                DiagnosisResult = new ReportTag(ReportTagId.DiagnosisResult, TransferType.Dictionary);
                ReportInfo = new ReportTag(ReportTagId.ReportInfo, TransferType.Dictionary);
                // From here the scalar fields begin. The TransferType given in each line is the
                // only place a field's value type is fixed in this class.
                TerminalName = new ReportTag(ReportTagId.TerminalName, TransferType.String);
                ExamId = new ReportTag(ReportTagId.ExamId, TransferType.String);
                AccessionNumber = new ReportTag(ReportTagId.AccessionNumber, TransferType.String);
                TemplateName = new ReportTag(ReportTagId.TemplateName, TransferType.String);
                Title = new ReportTag(ReportTagId.Title, TransferType.String);
                // Age is typed Integer here, and ServerPort, FetusNumber, GestationalAge and
                // ImageType are Integer as well.
                Age = new ReportTag(ReportTagId.Age, TransferType.Integer);
                ExamDate = new ReportTag(ReportTagId.ExamDate, TransferType.DateTime);
                UpdateTime = new ReportTag(ReportTagId.UpdateTime, TransferType.DateTime);
                Descriptions = new ReportTag(ReportTagId.Descriptions, TransferType.String);
                Summary = new ReportTag(ReportTagId.Summary, TransferType.String);
                OperatorPhysician = new ReportTag(ReportTagId.OperatorPhysician, TransferType.String);
                PerformingPhysician = new ReportTag(ReportTagId.PerformingPhysician, TransferType.String);
                ReferringPhysician = new ReportTag(ReportTagId.ReferringPhysician, TransferType.String);
                // The first List tag. Reports, ServerTypes, ServerInfos and
                // ReportElementValueMessages are also List tags.
                Images = new ReportTag(ReportTagId.Images, TransferType.List);
                ReportImageInfo = new ReportTag(ReportTagId.ReportImageInfo, TransferType.Dictionary);
                ImageName = new ReportTag(ReportTagId.ImageName, TransferType.String);
                // ImageBuffer and ReportBufferImageElementValue are the only Binary tags in this
                // method.
                ImageBuffer = new ReportTag(ReportTagId.ImageBuffer, TransferType.Binary);
                ImageType = new ReportTag(ReportTagId.ImageType, TransferType.Integer);
                GetReportFile = new ReportTag(ReportTagId.GetReportFile, TransferType.Dictionary);
                GetReportFileSuccess = new ReportTag(ReportTagId.GetReportFileSuccess, TransferType.Dictionary);
                AddReportImage = new ReportTag(ReportTagId.AddReportImage, TransferType.Dictionary);
                AddReportImageSuccess = new ReportTag(ReportTagId.AddReportImageSuccess, TransferType.Dictionary);
                FileToken = new ReportTag(ReportTagId.FileToken, TransferType.String);
                AddReport = new ReportTag(ReportTagId.AddReport, TransferType.Dictionary);
                AddReportSuccess = new ReportTag(ReportTagId.AddReportSuccess, TransferType.Dictionary);
                // RdAccountId and TerminalRecordId are both String tags, assigned here between
                // AddReport and AddReportSuccess.
                RdAccountId = new ReportTag(ReportTagId.RdAccountId, TransferType.String);
                TerminalRecordId = new ReportTag(ReportTagId.TerminalRecordId, TransferType.String);
                ReportCode = new ReportTag(ReportTagId.ReportCode, TransferType.String);
                ServerAddress = new ReportTag(ReportTagId.ServerAddress, TransferType.String);
                ServerPort = new ReportTag(ReportTagId.ServerPort, TransferType.Integer);
                GetFinishedReportSuccess = new ReportTag(ReportTagId.GetFinishedReportSuccess, TransferType.Dictionary);
                CreateTime = new ReportTag(ReportTagId.CreateTime, TransferType.DateTime);
                Reports = new ReportTag(ReportTagId.Reports, TransferType.List);
                UpdateReport = new ReportTag(ReportTagId.UpdateReport, TransferType.Dictionary);
                UpdateReportSuccess = new ReportTag(ReportTagId.UpdateReportSuccess, TransferType.Dictionary);
                GetReport = new ReportTag(ReportTagId.GetReport, TransferType.Dictionary);
                GetReportSuccess = new ReportTag(ReportTagId.GetReportSuccess, TransferType.Dictionary);
                GetReports = new ReportTag(ReportTagId.GetReports, TransferType.Dictionary);
                GetReportsSuccess = new ReportTag(ReportTagId.GetReportsSuccess, TransferType.Dictionary);
                // The patient group is assigned in a different order from the declarations above.
                // Every property still receives exactly one assignment inside this block.
                PatientInfo = new ReportTag(ReportTagId.PatientInfo, TransferType.Dictionary);
                PatientGYNInfo = new ReportTag(ReportTagId.PatientGYNInfo, TransferType.Dictionary);
                PatientOBInfo = new ReportTag(ReportTagId.PatientOBInfo, TransferType.Dictionary);
                PatientURInfo = new ReportTag(ReportTagId.PatientURInfo, TransferType.Dictionary);
                PatientId = new ReportTag(ReportTagId.PatientId, TransferType.String);
                FirstName = new ReportTag(ReportTagId.FirstName, TransferType.String);
                LastName = new ReportTag(ReportTagId.LastName, TransferType.String);
                Birthday = new ReportTag(ReportTagId.Birthday, TransferType.DateTime);
                // The only Bool assignment, so a new Bool field would be the second.
                IsMale = new ReportTag(ReportTagId.IsMale, TransferType.Bool);
                Height = new ReportTag(ReportTagId.Height, TransferType.Float);
                Weight = new ReportTag(ReportTagId.Weight, TransferType.Float);
                FetusNumber = new ReportTag(ReportTagId.FetusNumber, TransferType.Integer);
                // BBT is built with TransferType.DateTime, the same as LMP and EstimateDueDate.
                BBT = new ReportTag(ReportTagId.BBT, TransferType.DateTime);
                EstimateDueDate = new ReportTag(ReportTagId.EstimateDueDate, TransferType.DateTime);
                GestationalAge = new ReportTag(ReportTagId.GestationalAge, TransferType.Integer);
                GestationalAgeOrigin = new ReportTag(ReportTagId.GestationalAgeOrigin, TransferType.Integer);
                AB = new ReportTag(ReportTagId.AB, TransferType.Integer);
                // Ectopic is a String tag, while its neighbours AB, Gravida and Para are Integer
                // tags. Changing its type here changes the type paired with ReportTagId.Ectopic.
                Ectopic = new ReportTag(ReportTagId.Ectopic, TransferType.String);
                Gravida = new ReportTag(ReportTagId.Gravida, TransferType.Integer);
                LMP = new ReportTag(ReportTagId.LMP, TransferType.DateTime);
                Para = new ReportTag(ReportTagId.Para, TransferType.Integer);
                PPSACoefficient = new ReportTag(ReportTagId.PPSACoefficient, TransferType.Float);
                PSA = new ReportTag(ReportTagId.PSA, TransferType.Float);
                Identification = new ReportTag(ReportTagId.Identification, TransferType.String);
                ReportId = new ReportTag(ReportTagId.ReportId, TransferType.String);
                GetStorageServer = new ReportTag(ReportTagId.GetStorageServer, TransferType.Dictionary);
                GetStorageServerResult = new ReportTag(ReportTagId.GetStorageServerResult, TransferType.Dictionary);
                StorageServerUrl = new ReportTag(ReportTagId.StorageServerUrl, TransferType.String);
                DiagnosisResultId = new ReportTag(ReportTagId.DiagnosisResultId, TransferType.String);
                // DigitalSignature is a Dictionary tag and CreateUserId on the next line is a
                // String tag.
                DigitalSignature = new ReportTag(ReportTagId.DigitalSignature, TransferType.Dictionary);
                CreateUserId = new ReportTag(ReportTagId.CreateUserId, TransferType.String);
                // ExamDataId is assigned here, away from its declaration near the image fields.
                ExamDataId = new ReportTag(ReportTagId.ExamDataId, TransferType.String);
                ServerUrl = new ReportTag(ReportTagId.ServerUrl, TransferType.String);
                GetReportServersRequest = new ReportTag(ReportTagId.GetReportServersRequest, TransferType.Dictionary);
                GetReportServersResult = new ReportTag(ReportTagId.GetReportServersResult, TransferType.Dictionary);
                ServerTypes = new ReportTag(ReportTagId.ServerTypes, TransferType.List);
                ServerType = new ReportTag(ReportTagId.ServerType, TransferType.Integer);
                ServerInfoMessage = new ReportTag(ReportTagId.ServerInfoMessage, TransferType.Dictionary);
                ServerInfos = new ReportTag(ReportTagId.ServerInfos, TransferType.List);
                // The New-prefixed message tags NewAddReport, NewUpdateReport and NewGetReport are
                // Dictionary tags. None of them has a matching Success tag, unlike
                // NewGetReportsRequest.
                NewAddReport = new ReportTag(ReportTagId.NewAddReport, TransferType.Dictionary);
                NewReportInfo = new ReportTag(ReportTagId.NewReportInfo, TransferType.Dictionary);
                Template = new ReportTag(ReportTagId.Template, TransferType.String);
                ReportElementValueMessage = new ReportTag(ReportTagId.ReportElementValueMessage, TransferType.Dictionary);
                ReportElementValueMessages = new ReportTag(ReportTagId.ReportElementValueMessages, TransferType.List);
                ReportElementTag = new ReportTag(ReportTagId.ReportElementTag, TransferType.Dictionary);
                ReportElementValue = new ReportTag(ReportTagId.ReportElementValue, TransferType.String);
                NewUpdateReport = new ReportTag(ReportTagId.NewUpdateReport, TransferType.Dictionary);
                NewGetReport = new ReportTag(ReportTagId.NewGetReport, TransferType.Dictionary);
                ElementTagId = new ReportTag(ReportTagId.ElementTagId, TransferType.String);
                ElementTagName = new ReportTag(ReportTagId.ElementTagName, TransferType.String);
                // The enum member on this line and the next is spelled ReporText..., while the
                // properties are spelled ReportText....
                ReportTextElementValueMessage = new ReportTag(ReportTagId.ReporTextElementValueMessage, TransferType.Dictionary);
                ReportTextElementValue = new ReportTag(ReportTagId.ReporTextElementValue, TransferType.String);
                ReportElement = new ReportTag(ReportTagId.ReportElement, TransferType.Dictionary);
                // Assigned before NewGetReportsSuccess, the reverse of their declaration order,
                // which has no effect.
                NewGetReportsRequest = new ReportTag(ReportTagId.NewGetReportsRequest, TransferType.Dictionary);
                NewGetReportsSuccess = new ReportTag(ReportTagId.NewGetReportsSuccess, TransferType.Dictionary);
                ReportIntegerElementValueMessage = new ReportTag(ReportTagId.ReportIntegerElementValueMessage, TransferType.Dictionary);
                ReportIntegerElementValue = new ReportTag(ReportTagId.ReportIntegerElementValue, TransferType.Integer);
                ReportFloatElementValueMessage = new ReportTag(ReportTagId.ReportFloatElementValueMessage, TransferType.Dictionary);
                ReportFloatElementValue = new ReportTag(ReportTagId.ReportFloatElementValue, TransferType.Float);
                ReportBufferImageElementValueMessage = new ReportTag(ReportTagId.ReportBufferImageElementValueMessage, TransferType.Dictionary);
                // The Binary value tag for the buffer image group, matching ImageBuffer's type.
                ReportBufferImageElementValue = new ReportTag(ReportTagId.ReportBufferImageElementValue, TransferType.Binary);
                ReportDateTimeElementValueMessage = new ReportTag(ReportTagId.ReportDateTimeElementValueMessage, TransferType.Dictionary);
                ReportDateTimeElementValue = new ReportTag(ReportTagId.ReportDateTimeElementValue, TransferType.DateTime);
                ReportFileElementValueMessage = new ReportTag(ReportTagId.ReportFileElementValueMessage, TransferType.Dictionary);
                // The file element value is a String tag, unlike the buffer image value above,
                // which is Binary.
                ReportFileElementValue = new ReportTag(ReportTagId.ReportFileElementValue, TransferType.String);
                ReportImageListElementValueMessage = new ReportTag(ReportTagId.ReportImageListElementValueMessage, TransferType.Dictionary);
                // ReportImageListMessages and PreviewImages are both List tags and are built
                // independently of ReportImageListElementValueMessage.
                ReportImageListMessages = new ReportTag(ReportTagId.ReportImageListMessages, TransferType.List);
                PreviewImages = new ReportTag(ReportTagId.PreviewImages, TransferType.List);
                ReportStringListMessages = new ReportTag(ReportTagId.ReportStringListMessages, TransferType.List);
                // The last tag assigned. Any new property should be assigned before the flag is
                // set, so that the flag is set only once every tag exists.
                ReportStringListElementValueMessage = new ReportTag(ReportTagId.ReportStringListElementValueMessage, TransferType.Dictionary);
                // The flag is set only here, so only a call that finishes every assignment marks
                // the tags as ready.
                _initialized = true;
            }
        }

        #endregion Public Methods
    }
}
