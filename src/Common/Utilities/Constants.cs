namespace Alsaren.miviVel.Common.Utilities
{
    public static class Constants
    {
        /// <summary>
        /// The hints shown to the user, by the name that is translated.
        /// </summary>
        public enum HintMessage
        {
            TipYourSelf,
            AccountNotExist,
            ExistInTerminalList,
            AssignTerminalSuccess,
            AssignTerminalFail,
            RequestTimeOut
        }
    }
}
