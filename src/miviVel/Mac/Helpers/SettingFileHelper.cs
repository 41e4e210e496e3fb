/*
 * Reads Setting.conf from the application's base directory. Its text goes to
 * SerializableParameterStruct.AnalysisUserSettingInfo, and the resulting sections are returned
 * under an Id equal to the file name. Each call reads the file again, and a missing file makes
 * File.ReadAllText throw.
 */
using System;
using System.IO;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;

namespace miviVel.Mac.Helpers
{
    /// <summary>
    /// Reads the settings file the program ships beside its binaries; it is never written.
    /// </summary>
    internal class SettingFileHelper : ISettingHelper
    {
        private const string SettingFileName = "Setting.conf";

        public ISetting Read()
        {
            var content = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingFileName));
            return new SectionParameters
            {
                Id = SettingFileName,
                Sections = SerializableParameterStruct.AnalysisUserSettingInfo(content)
            };
        }
    }
}
