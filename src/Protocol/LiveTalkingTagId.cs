namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The LiveTalking tag ids run from 220001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum LiveTalkingTagId
    {
        LiveTalkingMessage = 220001,
        ChatTableId = 220002,
        SenderId = 220003,
        TargetId = 220004,
        LiveTalkingMode = 220005,
        ApplyId = 220006,
        StartLiveTalkingRequest = 220007,
        StartLiveTalkingNotification = 220008,
        CancelLiveTalkingRequest = 220009,
        CancelLiveTalkingNotification = 220010,
        RejectLiveTalkingRequest = 220011,
        AcceptLiveTalkingRequest = 220012,
        AcceptLiveTalkingNotification = 220013,
        LiveTalkingHeartRateRequest = 220014,
        AccountId = 220015,
        GetLiveTalkingServerUrlRequest = 220016,
        GetLiveTalkingServerUrlResult = 220017,
        ServerUrl = 220018,
        IsSenderOffLine = 220019,
        SenderUploadUrl = 220020,
        SenderDownloadUrl = 220021,
        TargetUploadUrl = 220022,
        TargetDownloadUrl = 220023
    }
}
