namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The Display tag ids run from 140001 up with no gaps; a new tag takes the next free number.
    /// </summary>
    internal enum DisplayTagId
    {
        GetImage = 140001,
        DisplayChannelId = 140002,
        ImageIndex = 140003,
        GetImageSuccess = 140004,
        GetImagesSuccess = 140005,
        Image = 140006,
        Images = 140007,
        GetImages = 140008,
        Requests = 140009,
        CreateDisplayChannel = 140010,
        CreateDisplayChannelSuccess = 140011,
        CloseDisplayChannel = 140012,
        DataType = 140013,
        FileToken = 140014,
        ImageCount = 140015,
        BasicData = 140016,
        ExtendedData = 140017,
        CreateThridVidDisplayChannelSuccess = 140018
    }
}
