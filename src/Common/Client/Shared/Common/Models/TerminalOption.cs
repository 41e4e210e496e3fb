/*
 * Filter option that wraps one terminal and shows it by its terminal display name.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Models
{
    /// <summary>
    /// 用于筛选的终端
    /// </summary>
    public class TerminalOption : FilterOption<TerminalInfo>
    {
        public override string Description
        {
            get
            {
                // Read on every access, so it gives the current TerminalDisplayName of the wrapped
                // terminal.
                return Data.TerminalDisplayName;
            }
        }

        public TerminalOption(TerminalInfo data) : base(data)
        {
        }
    }
}
