/*
 * Creates a client plugin of the Community type whose view model is a new chat page view model.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community
{
    class CommunityPlugin : ClientPlugin
    	{
		public CommunityPlugin()
			: base(PluginType.Community)
		{
			ViewModel = new ChatPageViewModel();
		}
	}
}
