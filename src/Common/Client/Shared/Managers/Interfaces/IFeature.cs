using Alsaren.IUS.Common.Network.Leaf;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A feature module of the cloud client, bound to the signed-in account and its leaf.
    /// </summary>
    public interface IFeature
    {
        void Initialize(string accountId, ClientLeaf clientLeaf);
    }
}
