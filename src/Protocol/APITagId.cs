/*
 * Numbers the API protocol's tags; requests, results and the fields beside them share one integer
 * range, so each member's value is unique.
 */
namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The API tag ids run from 340001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum APITagId
    {
        FindReportByIdRequest = 340001,
        FindReportByIdResult = 340002,
        ReportId = 340003,
        FindApiStorageServerRequest = 340004,
        FindApiStorageServerResult = 340005,
        ServerUrl = 340006,
        FindExamDatasRequest = 340007,
        FindExamDatasResult = 340008,
        PatientNotExistResult = 340009,
        ExamNotExistResult = 340010,
        PatientIds = 340011,
        PatientId = 340012,
        ExamDatas = 340013,
        ExamId = 340014,
        ExamDate = 340015,
        ExamData = 340016,
        FindExamDataImagesByRecordIdRequest = 340017,
        ExamDatasNotExistResult = 340018,
        FindExamDataImagesResult = 340019,
        TerminalRecordId = 340020,
        ExamDataImages = 340021,
        ExamDataImage = 340022,
        Application = 340023,
        FileName = 340024,
        VidType = 340025,
        FindExamDataImagesByRecordIdWithImageTypeRequest = 340026,
        /// <summary>
        /// ImageType is 340027, the 27th value counted from 340001, so the next tag added takes
        /// 340028; reusing or skipping a number would break the rule above.
        /// </summary>
        ImageType = 340027
    }
}
