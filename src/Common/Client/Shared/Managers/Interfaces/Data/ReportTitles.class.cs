/*
 * File-stored list of report titles kept under an Id, where each entry pairs an organization name
 * with its title text.
 */
using System.Collections.Generic;
using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class ReportTitles : IFileStorage
    {
        public string Id { get; set; }

        public List<ReportTitle> Titles { get; set; }
    }

    public class ReportTitle
    {
        public string OrganizationName { get; set; }

        public string Title { get; set; }
    }
}
