/*
 * Keeps report folder entries per organization as a settings parameter and tracks unsaved edits.
 * ChangeInitialValue records the current entries as strings, and IsChanged compares a fresh set
 * with that record in order. ChangeParameterValue takes the list from another instance of this
 * type and ignores any other value.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter
{
    /// <summary>
    /// The report folder of each organization; IsChanged compares the list with the one held at
    /// the last ChangeInitialValue.
    /// </summary>
    public class EnumReportStorageParameter : IParameter
    {
        /// <summary>
        /// Starts empty, so before the first ChangeInitialValue any entry at all makes IsChanged
        /// true.
        /// </summary>
        private List<string> _initialValue = new List<string>();

        public string Name { get; set; }

        public string Section { get; set; }

        public List<ReportPathInfo> ReportsPathInfoes { get; private set; } = new List<ReportPathInfo>();

        /// <summary>
        /// Order counts: the same entries in a new order report a change.
        /// </summary>
        public bool IsChanged => !_initialValue.SequenceEqual(Snapshot());

        public void AddReportParameter(ReportPathInfo info)
        {
            ReportsPathInfoes.Add(info);
        }

        public void ChangeInitialValue()
        {
            _initialValue = Snapshot();
        }

        public void ChangeParameterValue(object value)
        {
            if (value is EnumReportStorageParameter parameter)
            {
                // ToList gives a new list, so later adds to the other parameter's list do not show
                // here.
                ReportsPathInfoes = parameter.ReportsPathInfoes.ToList();
            }
        }

        private List<string> Snapshot()
        {
            // Field values are captured as text when taken. Changing an entry's Path after
            // ChangeInitialValue therefore makes IsChanged true.
            return ReportsPathInfoes.Select(info => $"{info.Organization}|{info.OrganizationName}|{info.Path}|{info.IsDefault}").ToList();
        }
    }
}
