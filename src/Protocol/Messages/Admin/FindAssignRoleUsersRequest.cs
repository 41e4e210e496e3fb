/*
 * Request for the users who can be assigned a given role by one admin. It carries the admin id as
 * a string and the role as an integer. Both constructors must use the same AdminId and RoleType
 * tags so that a sent request can be read back.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAssignRoleUsersRequest : ClientRequestMessage
    {
        public string AdminId { get; }
        public RoleType RoleType { get; }

        public FindAssignRoleUsersRequest(string adminId, RoleType roleType)
            : base(AdminTags.FindAssignRoleUsersRequest)
        {
            AdminId = adminId;
            RoleType = roleType;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
            // The enum is sent as its underlying int value.
            AddMessage(AdminTags.RoleType, new IntegerElement((int) roleType));
        }

        public FindAssignRoleUsersRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
            // Casting the integer back does not check that it is a defined RoleType member, so any
            // integer received becomes a RoleType value.
            RoleType = (RoleType) GetElement<IntegerElement>(AdminTags.RoleType).Value;
        }

        public static FindAssignRoleUsersRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAssignRoleUsersRequest ? null : new FindAssignRoleUsersRequest(message);
        }
    }
}
