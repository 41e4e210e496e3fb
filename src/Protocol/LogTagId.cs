namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Log tag ids run from 350001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum LogTagId
    {
        Owner = 350001,
        Area = 350002,
        Time = 350003,
        Level = 350004,
        ServiceType = 350005,
        Message = 350006,
        WriteLogRequest = 350007
    }
}
