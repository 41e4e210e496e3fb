/*
 * Pairs a share target with the message parameter to send. Both are set once in the constructor
 * and exposed read-only, so a context cannot be pointed at another target or message later.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// What is shared and with whom.
    /// </summary>
    public class ShareContext
    {
        public ISharedTarget SharedTarget { get; }

        public IShareMessageParameter Parameter { get; }

        public ShareContext(ISharedTarget sharedTarget, IShareMessageParameter parameter)
        {
            SharedTarget = sharedTarget;
            Parameter = parameter;
        }
    }
}
