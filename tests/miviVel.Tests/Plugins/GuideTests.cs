using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The guide to a first terminal, page by page.
    /// </summary>
    [Collection("AppManager")]
    public class GuideTests : IClassFixture<PluginsFixture>
    {
        public GuideTests(PluginsFixture fixture)
        {
        }

        [Fact]
        public void TheGuideGoesThroughItsStepsAndCloses()
        {
            var page = new TerminalGuidePageViewModel(new TerminalGuideConfig(LoginSource.PersonalComputer));
            var guide = page.TerminalGuideModel;
            var steps = new[] { guide.SelectedItem.StepType }.ToList();
            Assert.Equal(("Next", "SkipGuide", true), (guide.NextCommand.Description, guide.PreviousCommand.Description, guide.PreviousCommand.IsVisible));

            for (var i = 0; i < 3; i++)
            {
                guide.NextCommand.Execute(null);
                PluginsFixture.WaitUntil(() => guide.SelectedItem.StepType != steps.Last());
                steps.Add(guide.SelectedItem.StepType);
            }
            Assert.Equal(new[] { StepType.StartGuide, StepType.InpuTerminalInfoGuide, StepType.AddTerminalGuide, StepType.FinishGuide }, steps);
            Assert.Equal(("Finish", false), (guide.NextCommand.Description, guide.PreviousCommand.IsVisible));

            PluginsFixture.WaitClosed(page, () => guide.NextCommand.Execute(null));
        }

        [Fact]
        public void SkippingOnTheFirstStepClosesTheGuide()
        {
            var page = new TerminalGuidePageViewModel(new TerminalGuideConfig(LoginSource.PersonalComputer));

            PluginsFixture.WaitClosed(page, () => page.TerminalGuideModel.PreviousCommand.Execute(null));
            Assert.True(page.TerminalGuideModel.Finished);
        }
    }
}
