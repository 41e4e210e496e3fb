/*
 * Registers the diagnosis term plugin under its plugin type, with a terms view model as the
 * plugin's content.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm
{
    internal class DiagnosisTermPlugin : ClientPlugin
    {
        public DiagnosisTermPlugin() : base(PluginType.DiagnosisTerm)
        {
            ViewModel = new TermsViewViewModel();
        }
    }
}
