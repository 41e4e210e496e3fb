/*
 * Login request from a terminal carrying user name, password, live support flag, client id, a
 * user-defined-account flag and a LoginSource. It is built on ClientRequestMessage under the
 * NewTerminalLoginRequest tag. The first constructor stores each value and adds it under its
 * LoginTags key. The second constructor rebuilds the properties from a received message by the
 * same keys. Convert checks the tag and returns null for any other message.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Login
{
    class NewTerminalLoginRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Password { get; }

        public bool SupportLive { get; }

        public string ClientId { get; }

        public bool IsUserDefinedAccount { get; }

        public LoginSource Source { get; }

        public NewTerminalLoginRequest(string name, string password, bool supportLive, string clientId,
                                       bool isUserDefinedAccount, LoginSource loginSource)
            : base(LoginTags.NewTerminalLoginRequest)
        {
            SupportLive = supportLive;
            ClientId = clientId;
            Name = name;
            Password = password;
            IsUserDefinedAccount = isUserDefinedAccount;
            Source = loginSource;
            // LoginSource is sent as its int value and cast back to the enum when the message is
            // decoded.
            var loginSourceElement = new IntegerElement((int)loginSource);
            AddMessage(LoginTags.UserName, new StringElement(name));
            AddMessage(LoginTags.UserPassword, new StringElement(password));
            AddMessage(LoginTags.SupportLive, new BoolElement(supportLive));
            AddMessage(LoginTags.ClientId, new StringElement(clientId));
            AddMessage(LoginTags.IsUserDefinedAccount, new BoolElement(isUserDefinedAccount));
            AddMessage(LoginTags.LoginSource, loginSourceElement);
        }

        /// <summary>
        /// Public, so callers can build from a message directly and skip the tag check that Convert
        /// makes.
        /// </summary>
        public NewTerminalLoginRequest(Message message)
            : base(message)
        {
            SupportLive = GetElement<BoolElement>(LoginTags.SupportLive).Value;
            Name = GetElement<StringElement>(LoginTags.UserName).Value;
            Password = GetElement<StringElement>(LoginTags.UserPassword).Value;
            ClientId = GetElement<StringElement>(LoginTags.ClientId).Value;
            IsUserDefinedAccount = GetElement<BoolElement>(LoginTags.IsUserDefinedAccount).Value;
            Source = (LoginSource) GetElement<IntegerElement>(LoginTags.LoginSource).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>登陆内容</returns>
        public static NewTerminalLoginRequest Convert(Message message)
        {
            // Returns null when the tag is not NewTerminalLoginRequest, so callers must check the
            // result.
            if (message.Tag != LoginTags.NewTerminalLoginRequest) return null;
            return new NewTerminalLoginRequest(message);
        }
    }
}
