/*
 * Defines the message tags used by account-related protocol messages and builds them once on
 * demand. Each tag pairs a numeric id from AccountTagId with that id's enum name and a
 * TransferType naming the payload kind: String for single text values, Integer for numeric codes,
 * List for collections and Dictionary for requests, results and notifications. The static
 * properties stay null until InitializeTags runs, after which further calls leave the existing
 * instances in place.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// Thin adapter that lets the base MessageTag be created from an AccountTagId instead of a raw
    /// integer.
    /// </summary>
    class AccountTag : MessageTag
    {
        /// <summary>
        /// The enum's numeric value becomes the tag id and ToString supplies the member name, so
        /// renaming or renumbering an AccountTagId member changes the tag too.
        /// </summary>
        public AccountTag(AccountTagId id, TransferType type) : base((int)id, id.ToString(), type)
        {
        }
    }

    /// <summary>
    /// Static registry of the account tags; the private setters mean only this class assigns them,
    /// and here that happens in InitializeTags.
    /// </summary>
    class AccountTags
    {
        /// <summary>
        /// Set at the end of InitializeTags so that later calls skip building the tags again.
        /// </summary>
        private static bool _initialized;
        /// <summary>
        /// Each of these is null until InitializeTags has run, so code that reads a tag must be
        /// sure initialization has already happened.
        /// </summary>
        public static MessageTag AccountId { get; private set; }
        public static MessageTag ChangeAccountPassword { get; private set; }
        public static MessageTag Password { get; private set; }
        public static MessageTag AccountType { get; private set; }
        public static MessageTag FindUser { get; private set; }
        public static MessageTag FindUserSuccess { get; private set; }
        public static MessageTag FindUserExtentionInfoRequest { get; private set; }
        public static MessageTag FindUserExtentionInfoResult { get; private set; }
        public static MessageTag ApplicationInfoMessage { get; private set; }
        public static MessageTag ApplicationInfoMessages { get; private set; }
        public static MessageTag ApplicationId { get; private set; }
        public static MessageTag ApplicationName { get; private set; }
        public static MessageTag UserApplicationChangedNotification { get; private set; }
        public static MessageTag AccountsIsNotExisting { get; private set; }
        public static MessageTag AccountIds { get; private set; }
        public static MessageTag DuplicatedAccountResult { get; private set; }
        public static MessageTag UserId { get; private set; }
        public static MessageTag NickName { get; private set; }
        public static MessageTag GenderType { get; private set; }
        public static MessageTag Region { get; private set; }
        public static MessageTag Hosptial { get; private set; }
        public static MessageTag Department { get; private set; }
        public static MessageTag UserInfo { get; private set; }
        public static MessageTag UpdateUserInfo { get; private set; }
        public static MessageTag Name { get; private set; }
        public static MessageTag UserType { get; private set; }
        public static MessageTag SourceUserId { get; private set; }
        public static MessageTag TargetUserId { get; private set; }
        public static MessageTag RemarkName { get; private set; }
        public static MessageTag AddRemarkInfoRequest { get; private set; }
        public static MessageTag UpdateRemarkInfoRequest { get; private set; }
        public static MessageTag GetRemarkInfoRequest { get; private set; }
        public static MessageTag RemarkId { get; private set; }
        public static MessageTag AddRemarkInfoResult { get; private set; }
        public static MessageTag GetRemarkInfoResult { get; private set; }
        public static MessageTag UserPasswordChangedByAdmin { get; private set; }
        public static MessageTag ChangeFriendRemarkNotification { get; private set; }
        public static MessageTag ChangePasswordRequest { get; private set; }
        public static MessageTag OriginalPassword { get; private set; }
        public static MessageTag OriginalPasswordErrorResult { get; private set; }
        public static MessageTag FindAvailableVisitorAccountRequest { get; private set; }
        public static MessageTag FindAvailableVisitorAccountResult { get; private set; }
        public static MessageTag UserIds { get; private set; }
        public static MessageTag SessionId { get; private set; }
        public static MessageTag VisitorAccountHasBeenUserd { get; private set; }
        public static MessageTag UpdateVisitorInfoRequest { get; private set; }
        public static MessageTag DynamicId { get; private set; }
        public static MessageTag RemoveVisitorInfoRequest { get; private set; }
        public static MessageTag UpdateRemoveSessionTimeRequest { get; private set; }
        public static MessageTag AddVisitorsNotification { get; private set; }
        public static MessageTag GetAccountDetailInfo { get; private set; }
        public static MessageTag GetAccountDetailInfoSuccess { get; private set; }
        public static MessageTag GetUsersInfoRequest { get; private set; }
        public static MessageTag GetUsersInfoResult { get; private set; }
        public static MessageTag SearchString { get; private set; }
        public static MessageTag SearchUsersMessage { get; private set; }
        public static MessageTag ResetUserPasswordRequest { get; private set; }
        public static MessageTag AccountInfo { get; private set; }
        public static MessageTag GetAccountDetailInfo2 { get; private set; }
        public static MessageTag NewGetAccountDetailInfoRequest { get; private set; }
        public static MessageTag NewGetAccountDetailInfoSuccess { get; private set; }

        /// <summary>
        /// Must be called before any tag property is read; the assignments inside do not depend on
        /// one another, so their order does not matter.
        /// </summary>
        internal static void InitializeTags()
        {
            // Once the flag is set, a second call returns at once and keeps the same tag objects,
            // so references taken earlier stay the ones in use.
            if (!_initialized)
            {
                // Identifiers and plain text fields such as AccountId and Password travel as
                // String payloads.
                AccountId = new AccountTag(AccountTagId.AccountId, TransferType.String);
                // Request and result tags such as ChangeAccountPassword, FindUser and
                // FindUserSuccess are given Dictionary payloads rather than a single value.
                ChangeAccountPassword = new AccountTag(AccountTagId.ChangeAccountPassword, TransferType.Dictionary);
                Password = new AccountTag(AccountTagId.Password, TransferType.String);
                // AccountType, like GenderType and UserType below, is sent as an Integer rather
                // than as text.
                AccountType = new AccountTag(AccountTagId.AccountType, TransferType.Integer);
                FindUser = new AccountTag(AccountTagId.FindUser, TransferType.Dictionary);
                FindUserSuccess = new AccountTag(AccountTagId.FindUserSuccess, TransferType.Dictionary);
                FindUserExtentionInfoRequest = new AccountTag(AccountTagId.FindUserExtentionInfoRequest, TransferType.Dictionary);
                FindUserExtentionInfoResult = new AccountTag(AccountTagId.FindUserExtentionInfoResult, TransferType.Dictionary);
                // ApplicationInfoMessage is a Dictionary, while ApplicationInfoMessages, assigned
                // a few lines later, is a List.
                ApplicationInfoMessage = new AccountTag(AccountTagId.ApplicationInfoMessage, TransferType.Dictionary);
                ApplicationId = new AccountTag(AccountTagId.ApplicationId, TransferType.String);
                ApplicationName = new AccountTag(AccountTagId.ApplicationName, TransferType.String);
                ApplicationInfoMessages = new AccountTag(AccountTagId.ApplicationInfoMessages, TransferType.List);
                UserApplicationChangedNotification = new AccountTag(AccountTagId.UserApplicationChangedNotification,
                    TransferType.Dictionary);
                AccountsIsNotExisting = new AccountTag(AccountTagId.AccountsIsNotExisting, TransferType.Dictionary);
                // AccountIds, UserIds and SearchUsersMessage are the List-typed tags besides
                // ApplicationInfoMessages.
                AccountIds = new AccountTag(AccountTagId.AccountIds, TransferType.List);
                // Profile fields from UserId through Department are single values: String for
                // text, and Integer only for GenderType.
                UserId = new AccountTag(AccountTagId.UserId, TransferType.String);
                NickName = new AccountTag(AccountTagId.NickName, TransferType.String);
                GenderType = new AccountTag(AccountTagId.GenderType, TransferType.Integer);
                Region = new AccountTag(AccountTagId.Region, TransferType.String);
                Hosptial = new AccountTag(AccountTagId.Hosptial, TransferType.String);
                Department = new AccountTag(AccountTagId.Department, TransferType.String);
                // UserInfo and UpdateUserInfo are Dictionary payloads, unlike the single-value
                // fields assigned just above.
                UserInfo = new AccountTag(AccountTagId.UserInfo, TransferType.Dictionary);
                UpdateUserInfo = new AccountTag(AccountTagId.UpdateUserInfo, TransferType.Dictionary);
                Name = new AccountTag(AccountTagId.Name, TransferType.String);
                UserType = new AccountTag(AccountTagId.UserType, TransferType.Integer);
                // DuplicatedAccountResult is declared earlier in the property list but assigned
                // here; its position in this method has no effect on the tag.
                DuplicatedAccountResult = new AccountTag(AccountTagId.DuplicatedAccountResult, TransferType.Dictionary);
                // SourceUserId and TargetUserId are separate String tags, so a message can name
                // two users at once without reusing UserId.
                SourceUserId = new AccountTag(AccountTagId.SourceUserId, TransferType.String);
                TargetUserId = new AccountTag(AccountTagId.TargetUserId, TransferType.String);
                // Remark tags: RemarkName and RemarkId are String values, while the add, update
                // and get requests and the add and get results are Dictionaries.
                RemarkName = new AccountTag(AccountTagId.RemarkName, TransferType.String);
                AddRemarkInfoRequest = new AccountTag(AccountTagId.AddRemarkInfoRequest, TransferType.Dictionary);
                UpdateRemarkInfoRequest = new AccountTag(AccountTagId.UpdateRemarkInfoRequest, TransferType.Dictionary);
                GetRemarkInfoRequest = new AccountTag(AccountTagId.GetRemarkInfoRequest, TransferType.Dictionary);
                RemarkId = new AccountTag(AccountTagId.RemarkId, TransferType.String);
                AddRemarkInfoResult = new AccountTag(AccountTagId.AddRemarkInfoResult, TransferType.Dictionary);
                GetRemarkInfoResult = new AccountTag(AccountTagId.GetRemarkInfoResult, TransferType.Dictionary);
                UserPasswordChangedByAdmin = new AccountTag(AccountTagId.UserPasswordChangedByAdmin,
                    TransferType.Dictionary);
                ChangeFriendRemarkNotification = new AccountTag(AccountTagId.ChangeFriendRemarkNotification,
                    TransferType.Dictionary);
                // ChangePasswordRequest carries a Dictionary, while OriginalPassword is a separate
                // String tag alongside Password.
                ChangePasswordRequest = new AccountTag(AccountTagId.ChangePasswordRequest, TransferType.Dictionary);
                OriginalPassword = new AccountTag(AccountTagId.OriginalPassword, TransferType.String);
                OriginalPasswordErrorResult = new AccountTag(AccountTagId.OriginalPasswordErrorResult,
                    TransferType.Dictionary);
                // Visitor account tags: SessionId and DynamicId are the String values among them,
                // UserIds is a List, and the rest are Dictionaries.
                FindAvailableVisitorAccountRequest = new AccountTag(AccountTagId.FindAvailableVisitorAccountRequest,
                    TransferType.Dictionary);
                UserIds = new AccountTag(AccountTagId.UserIds, TransferType.List);
                FindAvailableVisitorAccountResult = new AccountTag(AccountTagId.FindAvailableVisitorAccountResult,
                    TransferType.Dictionary);
                SessionId = new AccountTag(AccountTagId.SessionId, TransferType.String);
                VisitorAccountHasBeenUserd = new AccountTag(AccountTagId.VisitorAccountHasBeenUserd,
                    TransferType.Dictionary);
                UpdateVisitorInfoRequest = new AccountTag(AccountTagId.UpdateVisitorInfoRequest, TransferType.Dictionary);
                DynamicId = new AccountTag(AccountTagId.DynamicId, TransferType.String);
                RemoveVisitorInfoRequest = new AccountTag(AccountTagId.RemoveVisitorInfoRequest, TransferType.Dictionary);
                UpdateRemoveSessionTimeRequest = new AccountTag(AccountTagId.UpdateRemoveSessionTimeRequest,
                    TransferType.Dictionary);
                AddVisitorsNotification = new AccountTag(AccountTagId.AddVisitorsNotification, TransferType.Dictionary);
                // GetAccountDetailInfo, GetAccountDetailInfo2 and NewGetAccountDetailInfoRequest
                // are separate tags, each built from its own AccountTagId member, and all use
                // Dictionary payloads.
                GetAccountDetailInfo = new AccountTag(AccountTagId.GetAccountDetailInfo, TransferType.Dictionary);
                GetAccountDetailInfoSuccess = new AccountTag(AccountTagId.GetAccountDetailInfoSuccess,
                    TransferType.Dictionary);
                GetUsersInfoRequest = new AccountTag(AccountTagId.GetUsersInfoRequest, TransferType.Dictionary);
                GetUsersInfoResult = new AccountTag(AccountTagId.GetUsersInfoResult, TransferType.Dictionary);
                // SearchString is a String, while SearchUsersMessage on the next line is a List.
                SearchString = new AccountTag(AccountTagId.SearchString, TransferType.String);
                SearchUsersMessage = new AccountTag(AccountTagId.SearchUsersMessage, TransferType.List);
                ResetUserPasswordRequest = new AccountTag(AccountTagId.ResetUserPasswordRequest, TransferType.Dictionary);
                // AccountInfo is declared as a String payload, unlike UserInfo, which is a
                // Dictionary, so a reader must expect text here.
                AccountInfo = new AccountTag(AccountTagId.AccountInfo, TransferType.String);
                GetAccountDetailInfo2 = new AccountTag(AccountTagId.GetAccountDetailInfo2, TransferType.Dictionary);
                NewGetAccountDetailInfoRequest = new AccountTag(AccountTagId.NewGetAccountDetailInfoRequest, TransferType.Dictionary);
                NewGetAccountDetailInfoSuccess = new AccountTag(AccountTagId.NewGetAccountDetailInfoSuccess, TransferType.Dictionary);
                

                // Set only after every assignment above has completed, so an exception part way
                // through leaves the flag false and a later call rebuilds all tags.
                _initialized = true;
            }
        }
    }
}
