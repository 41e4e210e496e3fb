/*
 * A client plugin whose only setup is passing the ReportTemplate plugin type to its base.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.ReportTemplate
{
	internal class ReportTemplatePlugin : ClientPlugin
	{
		public ReportTemplatePlugin() : base(PluginType.ReportTemplate)
		{
		}
	}
}
