namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The RegisterAccount tag ids run from 360001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum RegisterAccountTagId
    {
        RegisterAccountRequest = 360001,
        RegisterAccountResult = 360002,
        CheckVerifyCodeRequest = 360003,
        CheckVerifyCodeResult = 360004,
        VerifyCode = 360005,
        Mobile = 360006,
        AccountName = 360007,
        Password = 360008,
        Emial = 360009,
        RegistAccountStatus = 360010,
        VerifyEmialAddress = 360011,
        RegistInfo = 360012,
        RegistInfoCategory = 360013,
        SendVerifyCodeRequest = 360014,
        ClientLanguage = 360015,
        SendRecoverPasswordVerifyCodeRequest = 360016,
        RecoverPasswordRequest = 360017,
        RecoverPasswordResult = 360018,
        RecoverPasswordStatus = 360019,
        AccountInfo = 360020
    }
}
