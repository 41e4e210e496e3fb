namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The CommandWriteLog tag ids run from 370001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum CommandWriteLogTagsId
    {
        Command = 370001,
        ServiceIdName = 370002,
        CommandWriteLogRequest = 370003
    }
}
