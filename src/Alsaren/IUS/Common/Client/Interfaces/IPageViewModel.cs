namespace Alsaren.IUS.Common.Client.Interfaces
{
    /// <summary>
    /// The view model of a page.
    /// </summary>
    public interface IPageViewModel
    {
    }
}
