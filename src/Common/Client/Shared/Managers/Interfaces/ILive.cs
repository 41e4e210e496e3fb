using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Opens and closes the live video of a terminal.
    /// </summary>
    public interface ILive : IFeature
    {
        LiveChannelDatas PlayTerminal(string terminalId, LoginSource source);

        bool CloseLiveVideo(string terminalId, LoginSource loginSource);
    }
}
