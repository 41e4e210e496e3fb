namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Share tag ids run from 250001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum ShareTagId
    {
        ShareType = 250001,
        PrimaryKey = 250002,
        Language = 250003,
        Url = 250004,
        Title = 250005,
        Text = 250006,
        ImageUrl = 250007,
        GetShareUrlRequest = 250008,
        GetShareUrlSuccess = 250009
    }
}
