/*
 * Four target platforms, from PC = 0 to Mac = 3.
 */
namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
	public enum UpgradePlatform
	{
		PC,
		Android,
		IOS,
		Mac
	}
}
