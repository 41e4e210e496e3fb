/*
 * Shared ResultMessage instances, one per result code, created once when the class is first used.
 * Callers compare a returned result against these fields, as HeartRateKeeper does with OK, so each
 * code has one instance program-wide.
 */
namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// The results a request can end with. OK is 0, as the protocol's OKResult sends it; the other
    /// codes follow in this order, and a changed number changes what peers read.
    /// </summary>
    public static class CCR
    {
        public static readonly ResultMessage OK = new ResultMessage(0);
        public static readonly ResultMessage DuplicatedName = new ResultMessage(1);
        public static readonly ResultMessage CourseAlreadyStarted = new ResultMessage(2);
        public static readonly ResultMessage CourseApplyNotPassed = new ResultMessage(3);
        public static readonly ResultMessage CourseHasApprovedOrInApproval = new ResultMessage(4);
        public static readonly ResultMessage CourseHasEnded = new ResultMessage(5);
        public static readonly ResultMessage CourseNotStart = new ResultMessage(6);
        public static readonly ResultMessage CourseOverdue = new ResultMessage(7);
        public static readonly ResultMessage CourseSignedUpDeadlineHasBeenUp = new ResultMessage(8);
        public static readonly ResultMessage DistributionRecordExist = new ResultMessage(9);
        public static readonly ResultMessage ExccedMaxRegisterTerminalNumber = new ResultMessage(10);
        public static readonly ResultMessage OutOfWorkOrderNumber = new ResultMessage(11);
        public static readonly ResultMessage StartTimeNotArrived = new ResultMessage(12);
        public static readonly ResultMessage SubmitNotWithinValidTime = new ResultMessage(13);
        public static readonly ResultMessage TerminalAlreadyDeleted = new ResultMessage(14);
        public static readonly ResultMessage TerminalExist = new ResultMessage(15);
        public static readonly ResultMessage TerminalInfoChanged = new ResultMessage(16);
        public static readonly ResultMessage TerminalPassordWrong = new ResultMessage(17);
        /// <summary>
        /// 18 is the highest code; a new result would take 19 so earlier numbers keep their
        /// meaning.
        /// </summary>
        public static readonly ResultMessage WorkOrderIsNotInReadyState = new ResultMessage(18);
    }
}
