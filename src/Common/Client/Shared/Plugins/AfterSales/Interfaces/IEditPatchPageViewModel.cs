using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces
{
    /// <summary>
    /// Empty interface extending IPageViewModel; it adds no members of its own.
    /// </summary>
    public interface IEditPatchPageViewModel : IPageViewModel
    {
    }
}
