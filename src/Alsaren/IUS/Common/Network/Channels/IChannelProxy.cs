/*
 * Interface with no members; implementing it only marks a type.
 */
namespace Alsaren.IUS.Common.Network.Channels
{
    public interface IChannelProxy
    {
    }
}
