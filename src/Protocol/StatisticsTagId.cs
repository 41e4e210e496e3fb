namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Statistics tag ids run from 260001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum StatisticsTagId
    {
        CommonApiRequest = 260001,
        CommonApiResult = 260002,
        StatisticsType = 260003,
        StatisticsProject = 260004,
        StartTime = 260005,
        EndTime = 260006,
        Result = 260007
    }
}
