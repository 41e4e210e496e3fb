/*
 * Sends a remote-maintenance disconnect request for its terminal and returns the manager's reply
 * as the task result; it sets no task type, progress or status of its own.
 */
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class DisconnectTask : RmTask
    {
        public DisconnectTask(TerminalDetail terminal) : base(terminal)
        {
        
        }

        /// <summary>
        /// 开始执行远维断开任务
        /// </summary>
        public override async Task<RmTerminalStatus> Excute()
        {
            return await RemoteManager.SendDisconnectRequestAsync(Terminal.Id);
        }
    }
}
