namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    /// <summary>
    /// An image shown full size in the image display page.
    /// </summary>
    public interface IFullImageViewModel
    {
        byte[] DisplayImage { get; }
    }
}
