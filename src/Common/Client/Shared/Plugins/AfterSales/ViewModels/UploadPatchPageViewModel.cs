using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    /// <summary>
    /// The page that uploads a new patch. Nothing in the shared code or the program names more
    /// of it than the event its opener listens to.
    /// </summary>
    public class UploadPatchPageViewModel : ModalPageViewModel, IUploadPatchPageViewModel
    {
        public event EventHandler CreatePatchSucessEvent;
    }
}
