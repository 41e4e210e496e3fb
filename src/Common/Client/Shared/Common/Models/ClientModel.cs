/*
 * Empty abstract base that gives client models the IClientModel type.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Models
{
    public abstract class ClientModel : IClientModel
    {
    }
}
