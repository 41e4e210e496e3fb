/*
 * Fetches patches from the after-sales service by keyword and caches the last list it got. From
 * that cache it derives the "system" version lists, split out of each patch's version fields. A
 * successful edit adds the "custom" versions that no cached patch names yet. All shared state sits
 * behind _locker, while the server calls run outside it. Failures are logged and come back as an
 * empty list or false, never as an exception. The custom lists are judged against the cache, so
 * until GetPatchesAsync has filled it every version an edit gives counts as custom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.AfterSales
{
    /// <summary>
    /// Edits and removes the patches on the server. A patch's MinVersion lists the application
    /// versions and its MaxVersion the OS versions it applies to, "; "-separated.
    /// </summary>
    public class PatchManager : ClientManager, IPatchManager
    {
        /// <summary>
        /// The separator is matched exactly, space included, so "1.0;1.1" stays one entry.
        /// </summary>
        private const string SplitString = "; ";

        private readonly object _locker = new object();
        private readonly IvCloudClientManager _miviVelClientManager;
        /// <summary>
        /// GetPatchesAsync replaces the whole list and never edits it in place; readers take the
        /// lock so they see the latest reference.
        /// </summary>
        private List<PatchInfo> _patches = new List<PatchInfo>();
        /// <summary>
        /// Holds no duplicates. AddCustom only appends to it, and only DeleteSoftVersionInfo takes
        /// entries out.
        /// </summary>
        private readonly List<string> _customSoftwareVersions = new List<string>();
        private readonly List<string> _customOsVersions = new List<string>();

        public PatchManager()
        {
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
        }

        public async Task<IEnumerable<PatchInfo>> GetPatchesAsync(string keyword)
        {
            try
            {
                // The server's sequence is turned into a list before the lock, so the lock covers
                // only the swap of the reference.
                var patches = (await _miviVelClientManager.AfterSales.GetPatches(keyword)).ToList();
                lock (_locker)
                {
                    _patches = patches;
                }
                return patches;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Get patches error:{e}");
            }
            // On failure the cached list stays as it was.
            return new List<PatchInfo>();
        }

        public async Task<bool> RemovePatchesAsync(string patchId)
        {
            try
            {
                // A removal does not touch _patches; the removed patch still feeds the system
                // version lists until the next GetPatchesAsync.
                return await _miviVelClientManager.AfterSales.RemovePatchAsync(patchId);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Remove patch {patchId} error:{e}");
            }
            return false;
        }

        /// <summary>
        /// Versions given that no loaded patch names become custom versions.
        /// </summary>
        public async Task<bool> UpdatePatchInfoAsync(string patchId, string name, string appVersion, string osVersion, string description)
        {
            try
            {
                if (await _miviVelClientManager.AfterSales.UpdatePatchInfoAsync(patchId, name, appVersion, osVersion, description))
                {
                    lock (_locker)
                    {
                        // Example: appVersion "1.2; 1.3" while the cached MinVersions hold only
                        // "1.2" appends just "1.3". The cache itself keeps the patch's old fields.
                        AddCustom(_customSoftwareVersions, Split(appVersion), _patches.Select(p => p.MinVersion));
                        AddCustom(_customOsVersions, Split(osVersion), _patches.Select(p => p.MaxVersion));
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Update patch {patchId} error:{e}");
            }
            return false;
        }

        public IEnumerable<string> GetSystemSoftwareVersions()
        {
            lock (_locker)
            {
                // The copy is taken under the lock, so callers enumerate a snapshot. Each version
                // appears once, in the order of its first appearance.
                return _patches.SelectMany(p => Split(p.MinVersion)).Distinct().ToList();
            }
        }

        public IEnumerable<string> GetCustomSoftwareVersions()
        {
            lock (_locker)
            {
                return _customSoftwareVersions.ToList();
            }
        }

        public IEnumerable<string> GetSystemOsVersions()
        {
            lock (_locker)
            {
                return _patches.SelectMany(p => Split(p.MaxVersion)).Distinct().ToList();
            }
        }

        public IEnumerable<string> GetCustomOsVersions()
        {
            lock (_locker)
            {
                return _customOsVersions.ToList();
            }
        }

        public void DeleteSoftVersionInfo(string version)
        {
            lock (_locker)
            {
                _customSoftwareVersions.Remove(version);
            }
        }

        public void DeleteOsVersionInfo(string version)
        {
            lock (_locker)
            {
                _customOsVersions.Remove(version);
            }
        }

        private static void AddCustom(List<string> customVersions, IEnumerable<string> versions, IEnumerable<string> patchVersions)
        {
            var systemVersions = patchVersions.SelectMany(Split).ToList();
            // A version is skipped if any cached patch names it or if the custom list already has
            // it.
            customVersions.AddRange(versions.Where(v => !systemVersions.Contains(v) && !customVersions.Contains(v)));
        }

        private static IEnumerable<string> Split(string versions)
        {
            // A null field gives no versions, and empty pieces are dropped, so "1.0; ; 2.0" yields
            // "1.0" and "2.0".
            return (versions ?? string.Empty).Split(new[] { SplitString }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
