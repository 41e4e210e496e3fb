/*
 * Builds a logoff request for a user, fixing the login type to LoginType.User and forwarding name,
 * password and source.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.Login
{


    class ClientLogoffRequest : LogoffRequest
    {
        public ClientLogoffRequest(string name, string password, LoginSource source)
            : base(name, password, source, LoginType.User)
        {
        }
    }
}
