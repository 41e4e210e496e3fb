/*
 * Decides whether a patch fits a terminal by comparing the terminal's OS version with the patch's
 * MaxVersion list and the leading part of its app version with the MinVersion list. Both lists are
 * separated by "; ". The public extension methods turn any exception into false.
 */
using System.Linq;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl {
    /// <summary>
    ///  RootA 远控公共类。
    /// </summary>
    public static class RmUtility
    {
        /// <summary>
        /// 补丁版本号中的分隔符常量，该常量值为“; ”
        /// </summary>
        private const string SplitString = "; ";

        /// <summary>
        /// 补丁是否适用于目标终端
        /// </summary>
        public static bool CanApply(this PatchInfo patch, TerminalDetail terminal)
        {
            try
            {
                // A null terminal, or a null version list on the patch, throws inside this block.
                // The catch logs it and reports that the patch does not apply.
                var terminalOsVersion = terminal.OsVersion;
                var terminalAppVersion = terminal.AppVersion;
                return CanApply(patch, terminalOsVersion, terminalAppVersion);
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"CanApply Exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// 补丁是否适用于目标终端
        /// </summary>
        private static bool CanApply(PatchInfo patch, string terminalOsVersion, string terminalAppVersion)
        {//11.2.1 (15.4.848) | PG1.2.0(464) | OnCall2.4.0(217)
            // A non-empty MaxVersion list must contain the OS version exactly, so "11.2; 11.3"
            // accepts "11.3" but rejects "11.3.1". An empty list allows any OS version.
            var maxOsVersions = patch.MaxVersion.Split(new string[] { SplitString }, System.StringSplitOptions.RemoveEmptyEntries);
            if (maxOsVersions.Length != 0 && (terminalOsVersion == null || !maxOsVersions.Contains(terminalOsVersion)))
                return false;
            // A terminal with no app version matches only a patch whose MinVersion is empty.
            if (string.IsNullOrEmpty(terminalAppVersion))
            {
                return string.IsNullOrEmpty(patch.MinVersion);
            }
            // Keeps the text before the first '|' and then before the first '('. For example,
            // "1.2.0(464)|2.4.0(217)" gives "1.2.0", which must appear exactly in the MinVersion
            // list. An empty list matches any version.
            var terminalPgVersion = terminalAppVersion.Split('|')[0].Split('(')[0];
            var patchMinVersions = patch.MinVersion.Split(new string[] { SplitString }, System.StringSplitOptions.RemoveEmptyEntries);
            if (patchMinVersions.Length == 0)
                return true;
            if (patchMinVersions.Contains(terminalPgVersion))
                return true;
            return false;
        }


        /// <summary>
        /// 检查补丁版本信息是否有效
        /// </summary>
        public static bool CheckVersion(this PatchInfo patch)
        {
            try
            {
                // Runs the check with dummy versions only to see whether it throws, and ignores
                // the result. A patch that does not fit these values still counts as valid.
                CanApply(patch, "0", "0|0");
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
