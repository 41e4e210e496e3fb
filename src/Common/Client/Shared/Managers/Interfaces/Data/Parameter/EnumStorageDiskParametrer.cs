/*
 * Keeps storage disk entries per account as a settings parameter and tracks unsaved edits.
 * ChangeInitialValue records the entries as "AccountId|Disk" strings, and IsChanged compares a
 * fresh set with that record in order. ChangeParameterValue copies the list only from another
 * instance of this type.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter
{
    /// <summary>
    /// The storage disk of each account; IsChanged compares the list with the one held at the
    /// last ChangeInitialValue.
    /// </summary>
    public class EnumStorageDiskParametrer : IParameter
    {
        /// <summary>
        /// Starts empty, so before the first ChangeInitialValue any entry makes IsChanged true.
        /// </summary>
        private List<string> _initialValue = new List<string>();

        public string Name { get; set; }

        public string Section { get; set; }

        public List<StorageDiskInfo> StorageDiskInfos { get; private set; } = new List<StorageDiskInfo>();

        /// <summary>
        /// Order counts: swapping two accounts' entries reports a change even with the same
        /// contents.
        /// </summary>
        public bool IsChanged => !_initialValue.SequenceEqual(Snapshot());

        public void AddStorageDiskParameter(StorageDiskInfo info)
        {
            StorageDiskInfos.Add(info);
        }

        public void ChangeInitialValue()
        {
            _initialValue = Snapshot();
        }

        public void ChangeParameterValue(object value)
        {
            if (value is EnumStorageDiskParametrer parameter)
            {
                // ToList gives a new list, so later adds to the source's list are not seen here.
                StorageDiskInfos = parameter.StorageDiskInfos.ToList();
            }
        }

        private List<string> Snapshot()
        {
            return StorageDiskInfos.Select(info => $"{info.AccountId}|{info.Disk}").ToList();
        }
    }
}
