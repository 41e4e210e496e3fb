namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
    /// <summary>
    /// View model of a block element: a paragraph, grid, table or image list.
    /// </summary>
    public interface IBlockViewModel : IElementViewModel
    {
    }
}
