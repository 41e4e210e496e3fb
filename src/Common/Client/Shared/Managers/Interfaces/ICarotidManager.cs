using System.Collections.Generic;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The carotid 3D models of the exam datas shown, fetched to the computer in the background.
    /// </summary>
    public interface ICarotidManager : IClientManager
    {
        void StoreCarotidTokens(IEnumerable<Carotid3DTokensInfo> carotidTokensInfos);

        void StartGet3DTokensInfo();
    }
}
