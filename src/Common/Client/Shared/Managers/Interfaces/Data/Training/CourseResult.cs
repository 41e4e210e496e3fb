/*
 * Outcomes returned by course operations such as applying, updating, deleting and subscribing.
 * Success is the first member, so it is also default(CourseResult), the value 0.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    public enum CourseResult
    {
        Success,
        Fail,
        NetworkDisconnection,
        DuplicatedName,
        CourseAlreadyStarted,
        CourseHasApprovedOrInApproval,
        CourseApplyNotPassed,
        StartTimeNotArrived,
        CourseHasEnded,
        CourseHasOverdue,
        CourseNotStart,
        BeforeCourseNotEnd,
        CourseSignedUpDeadlineHasBeenUp,
        EmptyCourseName,
        TooLongInformation,
        DateTimeCannotBePastedTime,
        DurationShouldRatherThanZero,
        GetServerUrlFail,
        UpLoadPosterFail
    }
}
