/*
 * Holds one shared result for success and one for each failure case. A static constructor builds
 * each of them once, and every read returns that same instance. Each failure pairs a code from the
 * private TCRFailCode enum with a short English text. Ten failures are typed ErrorResult and eight
 * are typed Message, though all eighteen are created as ErrorResult.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    internal class TCR
    {
        /// <summary>
        /// Codes count up from int.MinValue, so all are negative and distinct. For example,
        /// SessionUnauthenticated is -2147483648, and FindPatientNameByIdentityCardIdFailed, at
        /// +17, is -2147483631.
        /// </summary>
        private enum TCRFailCode
        {
            /// <summary>
            /// Each later member is defined relative to this one, so changing it shifts every code.
            /// </summary>
            SessionUnauthenticated = int.MinValue,

            AccountUnauthenticated = SessionUnauthenticated + 1,

            LeafUnauthenticated = SessionUnauthenticated + 2,

            GetWorkOrdersFail = SessionUnauthenticated + 3,

            OutOfWorkOrderNumber = SessionUnauthenticated + 4,

            UpdateWorkOrderStateFailed = SessionUnauthenticated + 5,

            TerminalChanged = SessionUnauthenticated + 6,

            GetDiagnosisPackagesFailed = SessionUnauthenticated + 7,

            GetDiagnosisDoctorsFailed = SessionUnauthenticated + 8,

            CreateWorkOrderFailed = SessionUnauthenticated + 9,

            LoadWorkOrdersFailed = SessionUnauthenticated + 10,

            RefreshWorkOrderStateFailed = SessionUnauthenticated + 11,

            LoadWorkOrderDetailsFailed = SessionUnauthenticated + 12,

            GetOrCreateWorkOrderIdFailed = SessionUnauthenticated + 13,

            GetMedicalRecordsFailed = SessionUnauthenticated + 14,

            GetTerminalRecordFailed = SessionUnauthenticated + 15,

            DeleteWorkOrderFailed = SessionUnauthenticated + 16,

            FindPatientNameByIdentityCardIdFailed = SessionUnauthenticated + 17,
        }

        /// <summary>
        /// Holds a single OKResult with code 0, which cannot collide with the negative failure
        /// codes.
        /// </summary>
        public static OKResult OK { get; }

        /// <summary>
        /// session unauthenticated
        /// </summary>
        public static ErrorResult SessionUnauthenticated { get; }

        /// <summary>
        /// account unauthenticated
        /// </summary>
        public static ErrorResult AccountUnauthenticated { get; }

        /// <summary>
        /// leaf unauthenticated
        /// </summary>
        public static ErrorResult LeafUnauthenticated { get; }

        /// <summary>
        /// get workorders failed
        /// </summary>
        public static ErrorResult GetWorkOrdersFailed { get; }

        /// <summary>
        /// out of workorder number
        /// </summary>
        public static ErrorResult OutOfWorkOrderNumber { get; }

        /// <summary>
        /// update workorder state failed
        /// </summary>
        public static ErrorResult UpdateWorkOrderStateFailed { get; }

        /// <summary>
        /// terminal changed
        /// </summary>
        public static ErrorResult TerminalChanged { get; }

        /// <summary>
        /// get diagnosis packages failed
        /// </summary>
        public static ErrorResult GetDiagnosisPackagesFailed { get; }

        /// <summary>
        /// get diagnosis doctors failed
        /// </summary>
        public static ErrorResult GetDiagnosisDoctorsFailed { get; }

        /// <summary>
        /// create workorder message failed
        /// </summary>
        public static ErrorResult CreateWorkOrderFailed { get; }

        /// <summary>
        /// 本地请求LoadWorkOrders失败的消息
        /// </summary>
        public static Message LoadWorkOrdersFailed { get; }

        /// <summary>
        /// 本地请求RefreshWorkOrderState失败的消息
        /// </summary>
        public static Message RefreshWorkOrderStateFailed { get; }

        /// <summary>
        /// 本地请求LoadWorkOrderDetails失败的消息
        /// </summary>
        public static Message LoadWorkOrderDetailsFailed { get; }

        /// <summary>
        /// 本地请求GetOrCreateWorkOrderId失败的消息
        /// </summary>
        public static Message GetOrCreateWorkOrderIdFailed { get; }

        /// <summary>
        /// 本地请求GetMedicalRecords失败的消息
        /// </summary>
        public static Message GetMedicalRecordsFailed { get; }

        /// <summary>
        /// 本地请求GetTerminalRecord失败的消息
        /// </summary>
        public static Message GetTerminalRecordFailed { get; }

        /// <summary>
        /// 本地请求DeleteWorkOrder失败的消息
        /// </summary>
        public static Message DeleteWorkOrderFailed { get; }

        /// <summary>
        /// Set to the ErrorResult with code SessionUnauthenticated + 17.
        /// </summary>
        public static Message FindPatientNameByIdentityCardIdFailed { get; }
        
        /// <summary>
        /// Runs once before the first use of any member, so every property is set before it is
        /// read.
        /// </summary>
        static TCR()
        {
            OK = new OKResult();

            // The enum value is cast to int because ErrorResult takes the numeric code.
            SessionUnauthenticated = new ErrorResult((int)TCRFailCode.SessionUnauthenticated,
                "Session unauthenticated.");

            AccountUnauthenticated = new ErrorResult((int)TCRFailCode.AccountUnauthenticated,
                "Account unauthenticated.");

            LeafUnauthenticated = new ErrorResult((int) TCRFailCode.LeafUnauthenticated,
                "Leaf unauthenticated.");

            GetWorkOrdersFailed = new ErrorResult((int)TCRFailCode.GetWorkOrdersFail,
                "get workorders failed.");

            OutOfWorkOrderNumber = new ErrorResult((int)TCRFailCode.OutOfWorkOrderNumber,
                "out of workorder number.");

            UpdateWorkOrderStateFailed = new ErrorResult((int) TCRFailCode.UpdateWorkOrderStateFailed,
                "update workorder state failed");

            TerminalChanged = new ErrorResult((int)TCRFailCode.TerminalChanged,
                "terminal changed");

            GetDiagnosisPackagesFailed = new ErrorResult((int) TCRFailCode.GetDiagnosisPackagesFailed,
                "get diagnosis packages failed");

            GetDiagnosisDoctorsFailed = new ErrorResult((int)TCRFailCode.GetDiagnosisDoctorsFailed,
                "get diagnosis doctors failed");

            CreateWorkOrderFailed = new ErrorResult((int) TCRFailCode.CreateWorkOrderFailed, 
                "create workorder failed");

            // An ErrorResult is assigned to a property typed Message, so ErrorResult must derive
            // from Message. Callers of these eight see only the Message type.
            LoadWorkOrdersFailed = new ErrorResult((int)TCRFailCode.LoadWorkOrdersFailed,
                "load workorder failed");

            RefreshWorkOrderStateFailed =
                new ErrorResult((int)TCRFailCode.RefreshWorkOrderStateFailed,
                "refresh workorder state failed");

            LoadWorkOrderDetailsFailed = new ErrorResult((int) TCRFailCode.LoadWorkOrderDetailsFailed,
                "load workorder details failed");

            GetOrCreateWorkOrderIdFailed = new ErrorResult((int)TCRFailCode.GetOrCreateWorkOrderIdFailed,
                "get or create workorder id failed");

            GetMedicalRecordsFailed = new ErrorResult((int)TCRFailCode.GetMedicalRecordsFailed,
                "get medical records failed");

            GetTerminalRecordFailed = new ErrorResult((int)TCRFailCode.GetTerminalRecordFailed,
                "get terminal record failed");

            DeleteWorkOrderFailed = new ErrorResult((int)TCRFailCode.DeleteWorkOrderFailed, 
                "remove work order by id failed");

            // The code is the last enum member; a new failure would take SessionUnauthenticated +
            // 18.
            FindPatientNameByIdentityCardIdFailed = new ErrorResult((int) TCRFailCode.FindPatientNameByIdentityCardIdFailed,
                "Find patient name by identity card id failed");
        }
    }
}
