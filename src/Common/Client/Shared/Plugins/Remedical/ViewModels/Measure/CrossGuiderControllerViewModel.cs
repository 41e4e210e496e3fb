using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    /// <summary>
    /// The cross guider controls of the display page.
    /// </summary>
    public class CrossGuiderControllerViewModel : ViewModel
    {
    }
}
