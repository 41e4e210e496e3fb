namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Terminal tag ids run from 170001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum TerminalTagId
    {
        AddTerminalData = 170001,
        TerminalRecordId = 170002,
        DataType = 170003,
        Application = 170004,
        ImageFileToken = 170005,
        AddTerminalDataSuccess = 170006,
        TerminalDataId = 170007,
        DeleteRecord = 170008,
        IsFinished = 170009,
        GetTerminalRecord = 170010,
        GetTerminalRecordSuccess = 170011,
        RecordInfo = 170012,
        PatientId = 170013,
        ExamId = 170014,
        CreateTime = 170015,
        GenderType = 170016,
        FirstName = 170017,
        LastName = 170018,
        Birthday = 170019,
        AddRecordSuccess = 170020,
        StoragerInfo = 170021,
        StorageServerUrl = 170022
    }
}
