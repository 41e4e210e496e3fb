namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A changed detail of a course. The names that match a LocalCourse property are found by
    /// name when two copies of a course are compared.
    /// </summary>
    public enum CourseDetailItemType
    {
        Name,
        StarTime,
        Duration,
        Poster,
        State,
        TeacherState,
        TerminalId,
        TeminalLiveDataSourceType,
        ScreenChannelActive,
        CameraChannelActive,
        TerminalChannelActive
    }
}
