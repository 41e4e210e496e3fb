/*
 * This internal enum has seven categories, from Admin = 0 to UserGroup = 6.
 */
namespace Alsaren.miviVel.Protocol.Messages.Admin
{
	internal enum DuplicatedNameCategory
	{
		Admin,
		Feature,
		User,
		Terminal,
		Organization,
		PosterConfig,
		UserGroup
	}
}
