/*
 * Client-side logoff result that only forwards its status to the shared LogoffResult base.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.Login
{
    class ClientLogoffResult : LogoffResult
    {
        public ClientLogoffResult(LogoffStatus status)
            : base(status)
        {
        }
    }
}
