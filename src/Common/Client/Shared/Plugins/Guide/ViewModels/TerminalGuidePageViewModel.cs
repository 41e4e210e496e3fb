/*
 * Hosts the terminal guide as a page by building the step view model from the given guide config.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.ViewModels
{
    public class TerminalGuidePageViewModel : BasePageViewModel, ITerminalGuidePageViewModel
    {
        public TerminalGuideViewModel TerminalGuideModel { get; }
        public TerminalGuidePageViewModel(TerminalGuideConfig guideConfig )
        {
            TerminalGuideModel = new TerminalGuideViewModel(guideConfig);
            // The inner view model subscribes to the same event, so one finish both resyncs the
            // steps and closes this page.
            guideConfig.OnFinished += OnGuideFinished;
        }

        private void OnGuideFinished(object sender, EventArgs e)
        {
            OnClosedRequest();
        }
    }
}
