/*
 * Maps three setting ids to different backing stores. "Setting.conf" is read through SettingHelper
 * and is never written or deleted here. "UserSetting.conf" is a file under the account folder that
 * this class writes and parses itself. "UserCommonSetting.conf" is passed to
 * UserCommonSettingHelper for every operation. The SectionParameters Id for Store and Delete, or
 * the key for Get, picks the branch, and unknown ids are ignored or return null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.miviVel.Common.Client.Shared.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// SettingStorage
    /// </summary>
    internal class SettingStorage : StorageBase
    {
        /// <summary>
        /// Set in OnInitialize, so Initialize must run before any store, read or delete of user
        /// settings.
        /// </summary>
        private string _userSettingFilePath;
        private readonly IPlatformManager _platformManager;

        public SettingStorage()
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }

        protected override void OnInitialize()
        {
            _userSettingFilePath = Path.Combine(_platformManager.AccountIdFolder, "UserSetting.conf");
        }

        /// <summary>
        /// 保存指定数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        public override void Store<T>(T model)
        {
            if (model is SectionParameters parameters)
            {
                switch (parameters.Id)
                {
                    // The base setting file is read-only through this storage, so storing it does
                    // nothing.
                    case "Setting.conf":
                        break;
                    case "UserSetting.conf":
                        {
                            var formatSerializableParameter = new FormatSerializableParameter();
                            var content = formatSerializableParameter.WriteSectionsFormat(parameters.Sections);
                            // The file is overwritten (append is false) with the sections
                            // formatted by FormatSerializableParameter, which is the text
                            // AnalysisUserSettingInfo parses back in Get.
                            using (var streamWriter = new StreamWriter(_userSettingFilePath, false, Encoding.UTF8))
                                streamWriter.Write(content);
                        }
                        break;
                    case "UserCommonSetting.conf":
                        {
                            _platformManager.UserCommonSettingHelper.Write(parameters);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Deleting by id does nothing here, so DeleteMany on this storage does nothing either.
        /// </summary>
        public override void Delete<T>(string id)
        {
        }

        /// <summary>
        /// 删除指定数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        public override void Delete<T>(T model)
        {
            if (model is SectionParameters parameters)
            {
                switch (parameters.Id)
                {
                    case "Setting.conf":
                        break;
                    case "UserSetting.conf":
                        {
                            // A missing file is not an error. The delete is simply skipped.
                            if (File.Exists(_userSettingFilePath))
                            {
                                File.Delete(_userSettingFilePath);
                            }
                        }
                        break;
                    case "UserCommonSetting.conf":
                        {
                            _platformManager.UserCommonSettingHelper.Delete();
                        }
                        break;
                }
            }   
        }

        public override T Get<T>(string key)
        {
            if (typeof(T) == typeof(SectionParameters))
            {
                switch (key)
                {
                    case "Setting.conf":
                        {
                            return _platformManager.SettingHelper.Read() as T;
                        }
                    case "UserSetting.conf":
                        {
                            // When the file is missing, the case breaks out of the switch and the
                            // method returns null at the end.
                            if (File.Exists(_userSettingFilePath))
                            {
                                using (var streamReader = new StreamReader(_userSettingFilePath))
                                {
                                    var data = SerializableParameterStruct.AnalysisUserSettingInfo(streamReader.ReadToEnd());
                                    // The Id is fixed to the key so the result can be passed back
                                    // to Store or Delete unchanged.
                                    return new SectionParameters
                                    {
                                        Id = "UserSetting.conf",
                                        Sections = data
                                    } as T;
                                }
                            }
                        }
                        break;
                    case "UserCommonSetting.conf":
                        {
                            return _platformManager.UserCommonSettingHelper.Read() as T;
                        }
                    default:
                        return null;
                }
            }

            return null;
        }

        public override IEnumerable<T> GetAll<T>()
        {
            // An empty key matches no case and Get returns null, so the result is a one-element
            // list holding null.
            var sectionParameters = Get<T>(string.Empty);
            return new List<T> { sectionParameters };
        }
    }
}
