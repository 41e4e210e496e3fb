/*
 * Carries one account's profile together with the organisations, terminals and features assigned
 * to it, as a DictionaryMessage tagged AccountTags.FindUserSuccess. The profile covers ID, name,
 * password, type and permission, contact fields, avatars, gender, region, hospital and department.
 * The long constructor fills the properties and writes each value as an element under a
 * RemedicalTags, AddressBookTags or AccountTags key, and the Message constructor reads the same
 * keys back. Convert picks the Message constructor only when the tag matches. The three
 * collections are written as ListElement entries that hold the child messages in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 获取用户账号的成功结果
    /// </summary>
    internal class GetAccountInfoSuccess : DictionaryMessage
    {
        /// <summary>
        /// 获取账号的ID
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 获取账号的名称
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// 获取账号的密码
        /// </summary>
        public string Password { get; }
        /// <summary>
        /// 获取账号的昵称
        /// </summary>
        public string NickName { get; }
        /// <summary>
        /// 获取账号的姓
        /// </summary>
        public string LastName { get; }
        /// <summary>
        /// 获取账号的名
        /// </summary>
        public string FirstName { get; }
        /// <summary>
        /// 获取账号的类型
        /// </summary>
        public UserTypes UserType { get; }
        /// <summary>
        /// 获取账号的权限
        /// </summary>
        public UserPermissions UserPermission { get; }
        /// <summary>
        /// 获取账号头像
        /// </summary>
        public string Avatar { get; }
        /// <summary>
        /// 获取小头像的字节流
        /// </summary>
        public byte[] SmallAvatar { get; }
        /// <summary>
        /// 获取用户的联系电话
        /// </summary>
        public string Phone { get; }
        /// <summary>
        /// 获取用户的邮箱地址
        /// </summary>
        public string Email { get; }
        /// <summary>
        /// 性别
        /// </summary>
        public GenderType GenderType { get; set; }
        /// <summary>
        /// 地区
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// 医院
        /// </summary>
        public string Hospital { get; set; }
        /// <summary>
        /// 科室
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 获取用户账号指派的所有组织机构
        /// </summary>
        public IEnumerable<OrganBaseInfoMessage> AssignedOrganizations { get; }
        /// <summary>
        /// 获取账号指派的所有设备信息
        /// </summary>
        public IEnumerable<TerminalBaseInfoMessage> AssignedTerminals { get; }
        /// <summary>
        /// 获取用户账号的所有功能权限
        /// </summary>
        public IEnumerable<ApplicationInfoMessage> AssignedFeatures { get; }

        /// <summary>
        /// 利用ID、Name、Password等对象初始化GetUserInfoSuccess的对象。
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="account">账户</param>
        /// <param name="password">密码</param>
        /// <param name="userType">用户类型</param>
        /// <param name="userPermission">用户权限</param>
        /// <param name="organizationInfoMessages">组织机构信息</param>
        /// <param name="terminalInfoMessages">终端设备信息</param>
        /// <param name="featureInfoMessages">功能列表</param>
        public GetAccountInfoSuccess(string id, string account, string password, string nickName, string lastName, string firstName, UserTypes userType, UserPermissions userPermission, string phone, string email,
                                     byte[] smallAvatar, string avatar, GenderType genderType, string region, string hospital, string department,
                                     
            IEnumerable<OrganBaseInfoMessage> organizationInfoMessages,IEnumerable<TerminalBaseInfoMessage> terminalInfoMessages,IEnumerable<ApplicationInfoMessage> featureInfoMessages)
            : base(AccountTags.FindUserSuccess)
        {
            // Only the ID is written at once; the other scalar values are first copied to
            // properties and then written in the block below. A new field therefore needs both a
            // property assignment and an AddMessage with the tag the reading constructor uses.
            Id = id;
            AddMessage(RemedicalTags.ID, new StringElement(id));
            // The account parameter becomes Name and is written under RemedicalTags.Name.
            Name = account;
            Password = password;
            NickName = nickName;
            LastName = lastName;
            FirstName = firstName;
            UserType = userType;
            UserPermission = userPermission;
            Phone = phone;
            Email = email;
            // A null avatar becomes an empty array, so the property is never null and the buffer
            // element built below always wraps an array, possibly of length zero.
            SmallAvatar = smallAvatar ?? new byte[0];
            Avatar = avatar;
            Region = region;
            // GenderType, Region, Hospital and Department have public setters. Changing them after
            // construction alters only the property, not the element written below, because each
            // element is built from the value held at this point.
            GenderType = genderType;
            Hospital = hospital;
            Department = department;
            AddMessage(RemedicalTags.Name, new StringElement(account));
            AddMessage(RemedicalTags.Password, new StringElement(password));
            AddMessage(RemedicalTags.NickName, new StringElement(nickName));
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            AddMessage(RemedicalTags.UserType, new IntegerElement((int)userType));
            AddMessage(RemedicalTags.UserPermission, new IntegerElement((int)userPermission));
            AddMessage(AddressBookTags.UserPhone, new StringElement(phone));
            AddMessage(AddressBookTags.UserEmail, new StringElement(email));
            // Built from the SmallAvatar property, not the parameter, so it receives the
            // empty-array substitute instead of null.
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new IUS.Common.IO.ByteBuffer(SmallAvatar)));
            AddMessage(AddressBookTags.HeadImage, new StringElement(avatar));
            AddMessage(AddressBookTags.Region, new StringElement(Region));
            AddMessage(AddressBookTags.GenderType, new IntegerElement((int)GenderType));
            AddMessage(AddressBookTags.Hospital, new StringElement(Hospital));
            AddMessage(AddressBookTags.Department, new StringElement(Department));
            // A null collection is replaced by an empty list, so an empty ListElement is still
            // written and the tag is present. For example, passing null organisations leaves
            // AssignedOrganizations empty and writes an empty Organizations element.
            organizationInfoMessages = organizationInfoMessages ?? new List<OrganBaseInfoMessage>();
            // ToList walks the sequence once, and this one list feeds both the element and the
            // property, so they hold the same items in the same order.
            var organizationContainer = organizationInfoMessages.ToList();
            var organizationListElement = new ListElement();
            foreach (var messageItem in organizationContainer)
            {
                organizationListElement.AddMessage(messageItem);
            }
            AssignedOrganizations = organizationContainer;
            AddMessage(RemedicalTags.Organizations, organizationListElement);

            // Handled like the organisations: null becomes an empty list, and a list element is
            // always written.
            terminalInfoMessages = terminalInfoMessages ?? new List<TerminalBaseInfoMessage>();
            var terminalContainer = terminalInfoMessages.ToList();
            var terminalListElement = new ListElement();
            foreach (var messageItem in terminalContainer)
            {
                terminalListElement.AddMessage(messageItem);
            }
            AssignedTerminals = terminalContainer;
            AddMessage(RemedicalTags.Terminals, terminalListElement);

            // Null also becomes an empty list here; the features are written under
            // AccountTags.ApplicationInfoMessages, not under a RemedicalTags key.
            featureInfoMessages = featureInfoMessages ?? new List<ApplicationInfoMessage>();
            var applicationContainer = featureInfoMessages.ToList();
            var listElement = new ListElement();
            foreach (var item in featureInfoMessages)
            {
                listElement.AddMessage(item);
            }
            AssignedFeatures = applicationContainer;
            AddMessage(AccountTags.ApplicationInfoMessages, listElement);
        }

        /// <summary>
        /// 利用一个通用的Message对象初始化GetUserInfoSuccess的对象。
        /// </summary>
        /// <param name="message">GetUserInfoSuccess类型的Message实例</param>
        public GetAccountInfoSuccess(Message message) : base(message)
        {
            // Each value is read back from the tag the other constructor wrote it under, so the
            // two constructors must change together.
            Id = this.GetElement<StringElement>(RemedicalTags.ID).Value;
            Name = this.GetElement<StringElement>(RemedicalTags.Name).Value;
            Password = this.GetElement<StringElement>(RemedicalTags.Password).Value;
            NickName = this.GetElement<StringElement>(RemedicalTags.NickName).Value;
            LastName = this.GetElement<StringElement>(RemedicalTags.LastName).Value;
            FirstName = this.GetElement<StringElement>(RemedicalTags.FirstName).Value;
            // Enum values come back from their int form through a plain cast with no range check.
            UserType = (UserTypes)this.GetElement<IntegerElement>(RemedicalTags.UserType).Value;
            UserPermission = (UserPermissions)this.GetElement<IntegerElement>(RemedicalTags.UserPermission).Value;
            Phone = this.GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Email = this.GetElement<StringElement>(AddressBookTags.UserEmail).Value;
            // The avatar is taken out of the buffer element as a byte array, matching the
            // ByteBuffer the other constructor wraps it in.
            SmallAvatar = this.GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            Avatar = this.GetElement<StringElement>(AddressBookTags.HeadImage).Value;
            GenderType = (GenderType)this.GetElement<IntegerElement>(AddressBookTags.GenderType).Value;
            Region = this.GetElement<StringElement>(AddressBookTags.Region).Value;
            Hospital = this.GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Department = this.GetElement<StringElement>(AddressBookTags.Department).Value;
            // Each list entry is passed through its element type's own Convert, and the results
            // are kept in arrays. Unlike ApplicationMessages in
            // UserApplicationChangedNotification, nothing here removes null results.
            AssignedTerminals = this.GetElement<ListElement>(RemedicalTags.Terminals).Value.Select(TerminalBaseInfoMessage.Convert).ToArray();
            AssignedOrganizations = this.GetElement<ListElement>(RemedicalTags.Organizations).Value.Select(OrganBaseInfoMessage.Convert).ToArray();
            AssignedFeatures = this.GetElement<ListElement>(AccountTags.ApplicationInfoMessages).Value.Select(ApplicationInfoMessage.Convert).ToArray();
        }

        /// <summary>
        /// 利用一个通用的Message对象建立GetUserInfoSuccess的对象。
        /// </summary>
        /// <param name="message">通用的消息对象</param>
        /// <returns>建立的GetUserInfoSuccess对象；不匹配时返回null</returns>
        public new static GetAccountInfoSuccess Convert(Message message)
        {
            // Only AccountTags.FindUserSuccess matches; any other tag returns null, and a null
            // message throws on the Tag access.
            if (message.Tag == AccountTags.FindUserSuccess)
                return new GetAccountInfoSuccess(message);
            return null;
        }
    }
}
