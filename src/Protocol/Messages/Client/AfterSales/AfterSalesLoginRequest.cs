/*
 * Login request fixed to the after-sales user login type. Name, password, source and the force
 * flag, which defaults to false, pass straight to the base request.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class AfterSalesLoginRequest : LoginRequest
    {
        public AfterSalesLoginRequest(string name, string password, LoginSource source, bool force = false)
            : base(name, password, source, LoginType.AfterSalesUser, force)
        {
        }
    }
}
