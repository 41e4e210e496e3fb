/*
 * Reads, writes and deletes one settings file in the folder the platform manager reports. The path
 * is worked out again on each access through AppManager, so that manager must be registered before
 * any call. Read parses the text into sections inside a SectionParameters, and Write serialises
 * the sections of one back.
 */
using System.IO;
using System.Text;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;

namespace miviVel.Mac.Helpers
{
    /// <summary>
    /// The settings every account on this computer shares (the server list among them), kept in
    /// UserCommonSetting.conf in the platform's MiviVel folder. Read gives null while there is no file.
    /// </summary>
    internal class UserCommonSettingFileHelper : IUserSettingHelper
    {
        private const string SettingFileName = "UserCommonSetting.conf";

        private static string FilePath => Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().MiviVelFolder, SettingFileName);

        public ISetting Read()
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }
            return new SectionParameters
            {
                Id = SettingFileName,
                Sections = SerializableParameterStruct.AnalysisUserSettingInfo(File.ReadAllText(FilePath))
            };
        }

        public void Write(ISetting param)
        {
            // The cast throws for any ISetting that is not a SectionParameters.
            var content = new FormatSerializableParameter().WriteSectionsFormat(((SectionParameters)param).Sections);
            // Creating the folder first lets the first write succeed where the folder does not yet
            // exist; it does nothing when the folder is already there.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, content, Encoding.UTF8);
        }

        public void Delete()
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }
}
