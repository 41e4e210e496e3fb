/*
 * Event arguments carrying the terminals and organizations that an administrator assigned to the
 * account. Both lists are stored by reference, so later changes to the caller's lists show through
 * these properties.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 管理员指派账户中终端参数
    /// </summary>
    public class AssignUserTerminalsByAdminArgs : EventArgs
    {
        /// <summary>
        /// 终端列表
        /// </summary>
        public List<TerminalInfo> Terminals { get; }

        /// <summary>
        /// 机构列表
        /// </summary>
        public List<OrganizationInfo> Organization { get; }

        public AssignUserTerminalsByAdminArgs(List<TerminalInfo> terminals, List<OrganizationInfo> organization)
        {
            Terminals = terminals;
            Organization = organization;
        }
    }
}
