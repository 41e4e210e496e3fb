/*
 * Logoff request fixed to the after-sales user login type. Name, password and source pass straight
 * to the base request, and there is no force flag.
 */
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class AfterSalesLogoffRequest : LogoffRequest
    {
        public AfterSalesLogoffRequest(string name, string password, LoginSource source)
            : base(name, password, source, LoginType.AfterSalesUser)
        {
        }
    }
}
