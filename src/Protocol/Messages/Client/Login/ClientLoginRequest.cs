/*
 * Specializes the shared login request for user logins. Both constructors fix the login type to
 * LoginType.User and pass everything else through, and the second also forwards a client id.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.Login
{
    public class ClientLoginRequest: LoginRequest
    {
        public ClientLoginRequest(
            string name,
            string password,
            LoginSource source,
            bool force = false)
            : base(name, password, source, LoginType.User, force)
        {
        }

        public ClientLoginRequest(
            string name,
            string password,
            LoginSource source,
            string clientId,
            bool force = false)
            : base(name, password, source, LoginType.User, clientId, force)
        {
        }
    }
}
