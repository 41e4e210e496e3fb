using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// A page the UI manager has shown, by its view model.
    /// </summary>
    public class ShownPage : IPage
    {
        public IPageViewModel ViewModel { get; }

        public bool IsModeless { get; }

        public ShownPage(IPageViewModel viewModel, bool isModeless)
        {
            ViewModel = viewModel;
            IsModeless = isModeless;
        }
    }
}
