/*
 * Terminal guide tests. The first test runs the guide from the main page of an account with no
 * terminals, across a restart of the application. The other two drive TerminalGuidePageViewModel
 * directly and follow its steps and button labels. NameTheShippedDemoTerminal is called before
 * each ShowMainPage, including the one after Restart. There is no Dispose, so the first test logs
 * off on its own, in finally.
 */
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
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
        private readonly PluginsFixture _fixture;

        public GuideTests(PluginsFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The stand-in plays the shipped International server here: its name gets the demo
        /// terminal that the shipped settings give that server.
        /// </summary>
        private static void NameTheShippedDemoTerminal()
        {
            // Adds a ConnectInfo parameter named after the default server plus "Demo" and valued
            // like the "InternationalDemo" parameter; a server named X gets "XDemo".
            var systemManager = AppManager.Instance.GetManager<ISystemManager>();
            systemManager.AddServerItemParameter(new StringParameter
            {
                Section = "ConnectInfo",
                Name = $"{systemManager.ServerConfig.DedaultServerUrl.ServerName}Demo",
                Value = systemManager.GetParameter<StringParameter>("InternationalDemo").Value
            });
        }

        /// <summary>
        /// An account without terminals is shown the guide; once ignored, it is not shown again
        /// after a restart; walking the guide adds the demo terminal to the account.
        /// </summary>
        [Fact]
        public void AnAccountWithoutTerminalsIsGuidedToTheDemoTerminal()
        {
            NameTheShippedDemoTerminal();
            var mainPage = PluginsFixture.ShowMainPage("sono", "sono123");
            PluginsFixture.WaitUntil(() => mainPage.GuideViewModel.IsShowGuide);
            // Ignore is set before the page is disposed, and the part after the restart checks
            // that it persisted.
            mainPage.GuideViewModel.Ignore = true;
            mainPage.Dispose();
            _fixture.LogOff();

            // After the restart the demo parameter is added again before the account logs back in.
            _fixture.Restart();
            NameTheShippedDemoTerminal();
            mainPage = PluginsFixture.ShowMainPage("sono", "sono123");
            try
            {
                var guideManager = AppManager.Instance.GetManager<ITerminalGuideManager>();
                // Both the manager and the view model must agree that the guide stays hidden after
                // it was ignored.
                Assert.False(guideManager.NeedShowGuide());
                Assert.False(mainPage.GuideViewModel.IsShowGuide);

                var guide = mainPage.GuideViewModel;
                // Two Next steps are enough here for the account to gain the "Demo-US" terminal,
                // which arrives asynchronously, hence the wait.
                guide.NextCommand.Execute(null);
                guide.NextCommand.Execute(null);
                var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                PluginsFixture.WaitUntil(() => accountManager.Terminals.Any(t => t.Name == "Demo-US"));
            }
            finally
            {
                mainPage.Dispose();
                _fixture.LogOff();
            }
        }

        [Fact]
        public void TheGuideGoesThroughItsStepsAndCloses()
        {
            var page = new TerminalGuidePageViewModel(new TerminalGuideConfig(LoginSource.PersonalComputer));
            var guide = page.TerminalGuideModel;
            // The step list starts with the first step, and every later step is appended after a
            // change is observed.
            var steps = new[] { guide.SelectedItem.StepType }.ToList();
            // On the first step, Next is labelled "Next", and Previous is labelled "SkipGuide" and
            // is visible.
            Assert.Equal(("Next", "SkipGuide", true), (guide.NextCommand.Description, guide.PreviousCommand.Description, guide.PreviousCommand.IsVisible));

            for (var i = 0; i < 3; i++)
            {
                guide.NextCommand.Execute(null);
                // Next moves on asynchronously, so the test waits for a new step before recording
                // it.
                PluginsFixture.WaitUntil(() => guide.SelectedItem.StepType != steps.Last());
                steps.Add(guide.SelectedItem.StepType);
            }
            Assert.Equal(new[] { StepType.StartGuide, StepType.InpuTerminalInfoGuide, StepType.AddTerminalGuide, StepType.FinishGuide }, steps);
            // On the last step, Next becomes "Finish" and Previous is hidden.
            Assert.Equal(("Finish", false), (guide.NextCommand.Description, guide.PreviousCommand.IsVisible));

            // Pressing Finish on the last step closes the page.
            PluginsFixture.WaitClosed(page, () => guide.NextCommand.Execute(null));
        }

        [Fact]
        public void SkippingOnTheFirstStepClosesTheGuide()
        {
            var page = new TerminalGuidePageViewModel(new TerminalGuideConfig(LoginSource.PersonalComputer));

            // On the first step, Previous acts as skip: it closes the page and marks the guide
            // Finished.
            PluginsFixture.WaitClosed(page, () => page.TerminalGuideModel.PreviousCommand.Execute(null));
            Assert.True(page.TerminalGuideModel.Finished);
        }
    }
}
