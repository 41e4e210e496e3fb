namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    /// <summary>
    /// A chat message carrying an image, which opens full size.
    /// </summary>
    public interface IImageMessageViewModel
    {
        IFullImageViewModel CreateFullImage();
    }
}
