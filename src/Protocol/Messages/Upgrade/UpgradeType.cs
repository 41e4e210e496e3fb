/*
 * Client is 0 and the default, Agent is 1 and Station is 2.
 */
namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
	public enum UpgradeType
	{
		Client,//Upgrade application
		Agent,
		Station
	}
}
