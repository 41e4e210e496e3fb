namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Carotid tag ids run from 330001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum CarotidTagId
    {
        GetCarotid3DModelRequest = 330001,
        TerminalRecordId = 330002,
        GetCarotid3DModelSuccess = 330003,
        SurfaceFileToken = 330004,
        ModelFileToken = 330005,
        GetCarotidStorageUrl = 330006,
        GetCarotidStorageUrlResult = 330007,
        StorageServerUrl = 330008,
        Carotid3DModelMessage = 330009,
        TerminalDataId = 330010,
        Carotid3DModels = 330011
    }
}
