using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The live ultrasound terminals of the signed-in account and the one whose video plays.
    /// </summary>
    public interface ILiveUSManager : IClientManager
    {
        /// <summary>
        /// The argument is the page index to show.
        /// </summary>
        event EventHandler<int> TerminalsChanged;

        event EventHandler<TerminalInfo> TerminalsAdd;

        event EventHandler<TerminalInfo> TerminalsRemove;

        IReadOnlyList<TerminalInfo> Terminals { get; }

        string PlayingTerminalId { get; }

        Task<byte[]> GetCoverImage(string fileToken, bool isThumb);

        Task<bool> RefreshTerminalsAsync(string searchWord, bool changed = false);

        void ShareTerminalVideo(ISharedTarget sharedTarget, string text, string terminalId);

        PlayTerminalVideoResult PlayTerminalVideo(string terminalId);

        void CloseTerminalVideo(string terminalId);

        int ShowMoreTerminals(int pageIndex, int pageSize);
    }
}
