/*
 * Three enums: apply kind, accept or reject result (Accept = 0) and system message kind. Only
 * ApplyType is public.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
	internal enum ApplyResultStatus
	{
		Accept,
		Reject
	}

	public enum ApplyType
	{
		Friend,
		JoinGroup
	}
	
	internal enum SystemMessageType
	{
		ApplyFriend,
		ApplyJoinGroup,
		NotifyBeFriends,
		CreateGroup,
		DismissGroup
	}
}
