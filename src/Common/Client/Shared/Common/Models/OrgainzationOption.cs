/*
 * Filter option that wraps one organization and shows it by its display name.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Models
{
    /// <summary>
    /// 用于筛选的机构
    /// </summary>
    public class OrgainzationOption : FilterOption<OrganizationInfo>
    {
        public override string Description
        {
            get
            {
                // Read on every access, so it gives the current DisplayName of the wrapped
                // organization.
                return Data.DisplayName;
            }
        }

        public OrgainzationOption(OrganizationInfo data) : base(data)
        {
        }
    }
}
