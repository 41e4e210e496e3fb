using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section
{
    /// <summary>
    /// A row of the patient page holding two items side by side; the second may be null.
    /// </summary>
    public class ImageTwoColumnsViewModel<T> : ViewModel, IShowDataContainer
    {
        public ImageTwoColumnsViewModel(T firstColumn, T secondColumn)
        {
        }
    }
}
