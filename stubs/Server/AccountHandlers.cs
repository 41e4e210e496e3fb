// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Concurrent;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace miviVel.Server
{
    /// <summary>
    /// Accounts: registering one and recovering its password with a verify code the server
    /// "sends" (kept in SentVerifyCodes, by phone number or e-mail address), the details of the
    /// logged-in account with its terminals, changing them, its avatar and its password.
    /// </summary>
    public class AccountHandlers
    {
        private readonly CloudServer _server;
        private readonly Random _random = new Random();

        /// <summary>
        /// The last verify code sent to each phone number or e-mail address.
        /// </summary>
        public ConcurrentDictionary<string, string> SentVerifyCodes { get; } = new ConcurrentDictionary<string, string>();

        public AccountHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[RegisterAccountTags.SendVerifyCodeRequest.Id] = SendVerifyCode;
            _server.Handlers[RegisterAccountTags.RegisterAccountRequest.Id] = RegisterAccount;
            _server.Handlers[RegisterAccountTags.SendRecoverPasswordVerifyCodeRequest.Id] = SendRecoverPasswordVerifyCode;
            _server.Handlers[RegisterAccountTags.RecoverPasswordRequest.Id] = RecoverPassword;
            _server.Handlers[AccountTags.GetAccountDetailInfo2.Id] = GetAccountDetail;
            _server.Handlers[AccountTags.UpdateUserInfo.Id] = UpdateUserInfo;
            _server.Handlers[AddressBookTags.ChangeHeadImage.Id] = ChangeHeadImage;
            _server.Handlers[AccountTags.ChangePasswordRequest.Id] = ChangePassword;
        }

        private SeedAccount FindByRegistInfo(string registInfo, RegistInfoCategory category)
        {
            lock (_server.Seed)
            {
                return _server.Seed.Accounts.FirstOrDefault(a => category == RegistInfoCategory.FromPhone ? a.Phone == registInfo : a.Email == registInfo);
            }
        }

        private string NewVerifyCode(string registInfo)
        {
            string code;
            lock (_random)
            {
                code = _random.Next(0, 1000000).ToString("000000");
            }
            SentVerifyCodes[registInfo] = code;
            return code;
        }

        private bool IsSentVerifyCode(string registInfo, string verifyCode)
        {
            string sent;
            return SentVerifyCodes.TryGetValue(registInfo, out sent) && sent == verifyCode;
        }

        /// <summary>
        /// A phone number or e-mail address that already belongs to an account gets no code.
        /// </summary>
        private Message SendVerifyCode(ServerConnection connection, Message message)
        {
            var request = SendVerifyCodeRequest.Convert(message);
            var isPhone = request.RegistInfoCategory == RegistInfoCategory.FromPhone;
            if (FindByRegistInfo(request.RegistInfo, request.RegistInfoCategory) != null)
            {
                return new RegistAccountResult(isPhone ? RegistAccountStatus.DuplicatePhoneNumber : RegistAccountStatus.DuplicateEmailAddress);
            }
            NewVerifyCode(request.RegistInfo);
            return new RegistAccountResult(isPhone ? RegistAccountStatus.SendVerifyCodeSuccess : RegistAccountStatus.SendEmailSuccess);
        }

        private Message RegisterAccount(ServerConnection connection, Message message)
        {
            var request = RegistAccountRequest.Convert(message);
            if (!IsSentVerifyCode(request.RegistInfo, request.VerifyCode))
            {
                return new RegistAccountResult(RegistAccountStatus.CheckVerifyCodeFailed);
            }
            lock (_server.Seed)
            {
                if (_server.Seed.FindAccount(request.AccountName) != null)
                {
                    return new RegistAccountResult(RegistAccountStatus.DuplicateAccount);
                }
                var isPhone = request.RegistInfoCategory == RegistInfoCategory.FromPhone;
                _server.Seed.Accounts.Add(new SeedAccount
                {
                    Id = Guid.NewGuid().ToString("N"),
                    Name = request.AccountName,
                    Password = request.Password,
                    Phone = isPhone ? request.RegistInfo : null,
                    Email = isPhone ? null : request.RegistInfo
                });
            }
            string removed;
            SentVerifyCodes.TryRemove(request.RegistInfo, out removed);
            return new RegistAccountResult(RegistAccountStatus.RegistSuccessful);
        }

        private Message SendRecoverPasswordVerifyCode(ServerConnection connection, Message message)
        {
            var request = SendRecoverPasswordVerifyCodeRequest.Convert(message);
            var isPhone = request.RegistInfoCategory == RegistInfoCategory.FromPhone;
            if (FindByRegistInfo(request.AccountInfo, request.RegistInfoCategory) == null)
            {
                return new RecoverPasswordResult(isPhone ? RecoverPasswordStatus.PhoneNotRegistUser : RecoverPasswordStatus.EmailNotRegistUser);
            }
            NewVerifyCode(request.AccountInfo);
            return new RecoverPasswordResult(isPhone ? RecoverPasswordStatus.SendVerifyCodeSuccess : RecoverPasswordStatus.SendEmailSuccess);
        }

        private Message RecoverPassword(ServerConnection connection, Message message)
        {
            var request = RecoverPasswordRequest.Convert(message);
            var account = FindByRegistInfo(request.AccountInfo, request.RegistInfoCategory);
            if (account == null)
            {
                return new RecoverPasswordResult(RecoverPasswordStatus.UserNotExist);
            }
            if (!IsSentVerifyCode(request.AccountInfo, request.VerifyCode))
            {
                return new RecoverPasswordResult(RecoverPasswordStatus.VerifyCodeIsInvalid);
            }
            lock (_server.Seed)
            {
                account.Password = request.Password;
            }
            string removed;
            SentVerifyCodes.TryRemove(request.AccountInfo, out removed);
            return new RecoverPasswordResult(RecoverPasswordStatus.RecoverPasswordSuccessful);
        }

        private SeedAccount LoggedIn(ServerConnection connection)
        {
            lock (_server.Seed)
            {
                return _server.Seed.Accounts.FirstOrDefault(a => a.Id == connection.AccountId);
            }
        }

        /// <summary>
        /// The features are numbered in the order the seed lists them; the terminals are those
        /// assigned to the account, the organizations theirs.
        /// </summary>
        private Message GetAccountDetail(ServerConnection connection, Message message)
        {
            var account = LoggedIn(connection);
            if (account == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Not logged in");
            }
            lock (_server.Seed)
            {
                var features = account.Features.Select((name, index) => new ApplicationInfoMessage((index + 1).ToString(), name)).ToList();
                var community = _server.Seed.Community;
                var terminals = community.LiveTerminals.Where(t => t.AccountIds.Contains(account.Id)).ToList();
                var organizations = community.Organizations.Where(o => terminals.Any(t => t.OrganizationId == o.Id))
                    .Select(o => new OrganBaseInfoMessage(o.Id, o.Name, o.Description));
                return new NewGetAccountDetailInfoSuccess(account.Id, account.Name, string.Empty, account.NickName, string.Empty, string.Empty,
                    UserTypes.Normal, UserPermissions.Low, account.Phone, account.Email, account.SmallAvatar, account.AvatarToken,
                    account.Gender, account.Region, account.Hospital, account.Department, RoleType.Student, organizations,
                    terminals.Select(t => new TerminalInfoMessage(t.Id, t.Description, DateTime.UtcNow, false, t.Online, t.OrganizationDescription, t.Model,
                        t.OrganizationId, t.Name, t.FileToken ?? string.Empty, community.Organizations.FirstOrDefault(o => o.Id == t.OrganizationId)?.Name,
                        t.CreatorId, t.SupportLive, t.IsRecommendedPoster, true, t.CameraLive)), features);
            }
        }

        private Message UpdateUserInfo(ServerConnection connection, Message message)
        {
            var account = LoggedIn(connection);
            var user = UpdateUserInfoRequest.Convert(message).User;
            if (account == null || account.Id != user.UserId)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Not the logged-in account");
            }
            lock (_server.Seed)
            {
                account.NickName = user.NickName;
                account.Gender = user.GenderType;
                account.Region = user.Region;
                account.Hospital = user.Hospital;
                account.Department = user.Department;
            }
            return CCR.OK;
        }

        private Message ChangePassword(ServerConnection connection, Message message)
        {
            var account = LoggedIn(connection);
            var request = ChangePasswordRequest.Convert(message);
            if (account == null || account.Id != request.AccountId)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Not the logged-in account");
            }
            lock (_server.Seed)
            {
                if (account.Password != request.OriginalPassword)
                {
                    return new OriginalPasswordErrorResult();
                }
                account.Password = request.Password;
            }
            return CCR.OK;
        }

        /// <summary>
        /// The avatar must be a file of the storage server.
        /// </summary>
        private Message ChangeHeadImage(ServerConnection connection, Message message)
        {
            var account = LoggedIn(connection);
            var request = ChangeHeadImageRequest.Convert(message);
            if (account == null || account.Id != request.AddressId || _server.Files.Get(request.HeadImage) == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "No such account or avatar file");
            }
            lock (_server.Seed)
            {
                account.SmallAvatar = request.SmallHeadImage;
                account.AvatarToken = request.HeadImage;
            }
            return CCR.OK;
        }
    }
}
