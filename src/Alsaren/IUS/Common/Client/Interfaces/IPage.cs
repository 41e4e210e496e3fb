namespace Alsaren.IUS.Common.Client.Interfaces
{
    /// <summary>
    /// A page of the platform's user interface, the owner of a message box.
    /// </summary>
    public interface IPage
    {
        IPageViewModel ViewModel { get; }
    }
}
