namespace Alsaren.IUS.Common.Client.Interfaces
{
    /// <summary>
    /// Marks a view model.
    /// </summary>
    public interface IViewModel
    {
    }
}
