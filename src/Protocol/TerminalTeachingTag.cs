/*
 * Defines the message tags for the teaching-terminal protocol: TerminalTeachingTag turns a
 * TerminalTeachingTagId enum member into a MessageTag, and TerminalTeachingTags exposes one static
 * instance per tag. InitializeTags creates all of them in a single guarded pass and marks the
 * class initialized, so repeat calls do nothing. The properties are null before that call. The
 * tags cover login and logoff, storage-server lookup, unique-code retrieval, scan and
 * account-replacement notifications, and adding teaching record data; request, result and
 * notification tags use Dictionary, while the others use String or Integer.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 教学终端相关的消息标签值。
    /// </summary>
    internal class TerminalTeachingTag : MessageTag
    {
        /// <summary>
        /// The enum member supplies both the numeric id and the name passed to MessageTag: for
        /// TerminalTeachingTagId.StudentId the base receives that member's integer value and the
        /// string "StudentId", so renaming an enum member also changes the tag name.
        /// </summary>
        public TerminalTeachingTag( TerminalTeachingTagId id, TransferType type )
            : base( (int)id, id.ToString( ), type )
        {

        }
    }

    /// <summary>
    /// 教学终端相关的消息标签值。
    /// </summary>
    internal class TerminalTeachingTags
    {
        #region Fields
        /// <summary>
        /// Guards InitializeTags; it becomes true only after every property below has been
        /// assigned.
        /// </summary>
        private static bool _initialized = false;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Unlike the storage and video tag classes, these setters are public, so code inside the
        /// assembly may replace a tag; the _initialized flag only stops InitializeTags itself from
        /// recreating them.
        /// </summary>
        public static MessageTag StudentId { get; set; }
        public static MessageTag AddTeachingRecordDatasRequest { get; set; }
        public static MessageTag AddTeachingRecordDataSuccess { get; set; }
        public static MessageTag TerminalDataId { get; set; }
        public static MessageTag DataType { get; set; }
        public static MessageTag Application { get; set; }
        public static MessageTag ImageFileToken { get; set; }
        public static MessageTag GetTeachingStorageServerRequest { get; set; }
        public static MessageTag GetTeachingStorageServerResult { get; set; }
        public static MessageTag ServerUrl { get; set; }
        public static MessageTag TerminalTeachingLoginRequest { get; set; }
        public static MessageTag TerminalId { get; set; }
        public static MessageTag UserName { get; set; }
        public static MessageTag UserPassword { get; set; }
        public static MessageTag LoginSource { get; set; }
        public static MessageTag LoginType { get; set; }
        public static MessageTag TerminalTeachingLogoffRequest { get; set; }
        public static MessageTag AccountId { get; set; }
        public static MessageTag TeachingAccountReplacedNotification { get; set; }
        public static MessageTag TerminalTeachingLoginResult { get; set; }
        public static MessageTag LogoffStatus { get; set; }
        public static MessageTag LoginStatus { get; set; }
        public static MessageTag TerminalTeachingLogoffResult { get; set; }
        public static MessageTag GetTeachingUniqueCodeRequest { get; set; }
        public static MessageTag GetTeachingUniqueCodeResult { get; set; }
        public static MessageTag UniqueCode { get; set; }
        public static MessageTag TeachingScanSuccessNotification { get; set; }
        public static MessageTag AccountName { get; set; }
        #endregion Properties

        /// <summary>
        /// 初始化类内的所有静态变量
        /// </summary>
        internal static void InitializeTags()
        {
            // Skips the whole block on repeat calls and keeps the instances already assigned.
            if (!_initialized)
            {
                // StudentId, like the other identifier tags here, is carried as a String rather
                // than an Integer.
                StudentId = new TerminalTeachingTag(TerminalTeachingTagId.StudentId, TransferType.String);
                AddTeachingRecordDatasRequest = new TerminalTeachingTag(
                TerminalTeachingTagId.AddTeachingRecordDatasRequest,
                TransferType.Dictionary);

                AddTeachingRecordDataSuccess = new TerminalTeachingTag(
                    TerminalTeachingTagId.AddTeachingRecordDataSuccess,
                    TransferType.Dictionary);

                TerminalDataId = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalDataId,
                    TransferType.String);

                DataType = new TerminalTeachingTag(
                    TerminalTeachingTagId.DataType,
                    TransferType.Integer);

                Application = new TerminalTeachingTag(
                    TerminalTeachingTagId.Application,
                    TransferType.String);

                ImageFileToken = new TerminalTeachingTag(
                    TerminalTeachingTagId.ImageFileToken,
                    TransferType.String);

                // The storage-server lookup uses a Dictionary tag for both request and result, and
                // the ServerUrl tag created below is typed as String.
                GetTeachingStorageServerRequest = new TerminalTeachingTag(
                    TerminalTeachingTagId.GetTeachingStorageServerRequest,
                    TransferType.Dictionary);

                GetTeachingStorageServerResult = new TerminalTeachingTag(
                    TerminalTeachingTagId.GetTeachingStorageServerResult,
                    TransferType.Dictionary);

                ServerUrl = new TerminalTeachingTag(
                    TerminalTeachingTagId.ServerUrl,
                    TransferType.String);

                TerminalTeachingLoginRequest = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalTeachingLoginRequest,
                    TransferType.Dictionary );

                TerminalId = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalId,
                    TransferType.String );

                UserName = new TerminalTeachingTag(
                    TerminalTeachingTagId.UserName,
                    TransferType.String );

                UserPassword = new TerminalTeachingTag(
                    TerminalTeachingTagId.UserPassword,
                    TransferType.String );

                // LoginSource and LoginType are Integer tags, so their values travel as numbers
                // rather than as names.
                LoginSource = new TerminalTeachingTag(
                    TerminalTeachingTagId.LoginSource,
                    TransferType.Integer );

                LoginType = new TerminalTeachingTag(
                    TerminalTeachingTagId.LoginType,
                    TransferType.Integer );

                TerminalTeachingLogoffRequest = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalTeachingLogoffRequest,
                    TransferType.Dictionary );

                AccountId = new TerminalTeachingTag(
                    TerminalTeachingTagId.AccountId,
                    TransferType.String );

                TeachingAccountReplacedNotification = new TerminalTeachingTag(
                    TerminalTeachingTagId.TeachingAccountReplacedNotification,
                    TransferType.Dictionary );

                TerminalTeachingLoginResult = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalTeachingLoginResult,
                    TransferType.Dictionary );

                // Both status tags carry Integer values, unlike the Dictionary result tags that
                // share the login and logoff names.
                LogoffStatus = new TerminalTeachingTag(
                    TerminalTeachingTagId.LogoffStatus,
                    TransferType.Integer );

                LoginStatus = new TerminalTeachingTag(
                    TerminalTeachingTagId.LoginStatus,
                    TransferType.Integer );

                TerminalTeachingLogoffResult = new TerminalTeachingTag(
                    TerminalTeachingTagId.TerminalTeachingLogoffResult,
                    TransferType.Dictionary );

                GetTeachingUniqueCodeRequest = new TerminalTeachingTag(
                    TerminalTeachingTagId.GetTeachingUniqueCodeRequest,
                    TransferType.Dictionary );

                GetTeachingUniqueCodeResult = new TerminalTeachingTag(
                    TerminalTeachingTagId.GetTeachingUniqueCodeResult,
                    TransferType.Dictionary );

                UniqueCode = new TerminalTeachingTag(
                    TerminalTeachingTagId.UniqueCode,
                    TransferType.String );

                TeachingScanSuccessNotification = new TerminalTeachingTag(
                    TerminalTeachingTagId.TeachingScanSuccessNotification,
                    TransferType.Dictionary );
                // AccountName is the last tag created; a new tag needs both its property above and
                // an assignment here before the flag is set, or it stays null.
                AccountName = new TerminalTeachingTag(
                    TerminalTeachingTagId.AccountName,
                    TransferType.String);

                // Placed after all assignments, so a failure in any constructor leaves the flag
                // false and the next call retries the full set.
                _initialized = true;
            }
        }
    }


}
