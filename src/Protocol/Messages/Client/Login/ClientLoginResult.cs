/*
 * Client-side login result that passes status, account id and account session id to the shared
 * base unchanged.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.Login
{
    class ClientLoginResult : LoginResult
    {
        public ClientLoginResult(LoginStatus status, string accountId, string accountSessionId) : base (status, accountId, accountSessionId)
        {
        }
    }
}
