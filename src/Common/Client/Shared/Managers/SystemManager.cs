/*
 * Keeps one name-keyed set of configuration parameters, built from the base Setting.conf file and
 * then overlaid with UserCommonSetting.conf and later UserSetting.conf, all read through the local
 * data manager. The constructor runs in a fixed order: load base settings, build ServerConfig from
 * "Server", set the system language, overlay common settings (or pick a server from account
 * profiles or culture), refresh ServerConfig, load embedded language resources, then possibly
 * fetch a login server address over HTTP. Callers read values through GetParameter and GetValue.
 * Saving splits changed parameters between the two user files by section and name, flattening enum
 * and range parameters into plain value parameters. The _needReplaceLoginServer flag ties loading
 * to IsReplaceLoginServer and is cleared by every common save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// Parameter objects are handed out by reference, so changing a returned parameter changes what
    /// the next SaveUserSetting or SaveUserCommonSetting writes.
    /// </summary>
    public class SystemManager : ClientManager, ISystemManager
    {
        private readonly ILocalDataManager _localDataManager;
        /// <summary>
        /// Keyed by parameter name; later sources either replace an entry or merge into it.
        /// "Server" must be present after LoadSetting, or the constructor's indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, IParameter> _parameters;
        private Dictionary<string, string> _defaultServer;

        public event EventHandler AccountSettingLoaded;

        private string _accountId = null;
        private readonly string _version;
        /// <summary>
        /// Set to true only when no UserCommonSetting.conf was found at load, and reset to false by
        /// every SaveUserCommonSetting.
        /// </summary>
        private bool _needReplaceLoginServer;

        public IReadOnlyList<IParameter> Parameters
        {
            // Builds a new list on every call, but the items are the live parameter instances.
            get { return _parameters.Values.ToList(); }
        }

        public string ServerAddress
        {
            get { return ServerConfig.ServerAddress; }
        }

        public int Port
        {
            get { return ServerConfig.Port; }
        }

        public ServerAddressConfig ServerConfig
        {
            get;
        }
        public SystemManager()
        {
            _parameters = new Dictionary<string, IParameter>();
            // An ILocalDataManager must already be registered with AppManager before this manager
            // is constructed.
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // LoadSetting logs and swallows its own errors, so a missing Setting.conf leaves the
            // dictionary empty and the next line then throws.
            LoadSetting();
            var server = _parameters["Server"] as EnumStringParameter;
            ServerConfig = new ServerAddressConfig(server, this);
            // Sets the system default before the common settings are merged, so a stored Language
            // value can then replace it through ChangeParameterValue.
            InitializeSystemLanguage();
            LoadUserCommonSetting();
            // Read again because merging common settings replaces the "Server" entry with a new
            // object, which can leave the instance from the earlier lookup out of date.
            var serverInfo = _parameters["Server"] as EnumStringParameter;
            ServerConfig.Update(serverInfo);
            // Runs after the overlay so that a stored Language value decides the current language.
            InitializeLanguage();
            // The return value is ignored here; this only acts when no common settings file
            // existed.
            IsReplaceLoginServer();
        }

        /// <summary>
        /// Returns true only when the flag is set, a non-empty address comes back, and ServerConfig
        /// reports Success or Exist. The save inside clears the flag, so a second call returns
        /// false without any network request.
        /// </summary>
        public bool IsReplaceLoginServer()
        {
            if (_needReplaceLoginServer)
            {
                var address = GetLoginServerAddress();
                if (!string.IsNullOrEmpty(address))
                {
                    var result = ServerConfig.AddServerAddress(address.Trim());

                    //地址已经存在，将地址设为默认
                    if (result == AddServerResult.Exist || result == AddServerResult.Success)
                    {
                        ServerConfig.DedaultServerUrl = ServerConfig.ServerUrls.FirstOrDefault(x => x.ServerAddress == address.Trim());
                        SaveUserCommonSetting();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the request on a separate thread and waits at most 5000 ms for it. The result is a
        /// local captured by the lambda; it stays empty when a parameter is missing, the request
        /// fails, or the wait runs out.
        /// </summary>
        private string GetLoginServerAddress()
        {
            string loginServerAddress = string.Empty;
            var t = new Thread(() =>
            {
                var client = new WebClient();
                try
                {
                    // GetParameter returns null both for a missing name and for a value that is
                    // not a StringParameter, so either case stops the request here.
                    var urlParameter = GetParameter<StringParameter>("HttpServerAddress");
                    if (urlParameter == null)
                    {
                        Logger.WriteLineWarn("get local config for HttpServerAddress failed");
                        return;
                    }
                    var userParameter = GetParameter<StringParameter>("HttpClientUser");
                    if (userParameter == null)
                    {
                        Logger.WriteLineWarn("get local config for HttpClientUser failed");
                        return;
                    }
                    var password = "{PASSWORD_PLACEHOLDER}";

                    client.Headers.Add(HttpRequestHeader.Cookie, string.Format("username={0}", userParameter.Value));
                    client.Headers.Add(HttpRequestHeader.Cookie, string.Format("password={0}", password));

                    var start = DateTime.Now;
                    var text = client.DownloadString(new Uri(string.Format("http://{0}", urlParameter.Value)));
                    loginServerAddress = text;
                    var ms = (DateTime.Now - start).TotalMilliseconds;
                    Logger.WriteLineInfo(string.Format("login server address :{0},ElapsedTime:{1} ms", loginServerAddress, ms));
                }
                catch (Exception)
                {
                    // Any failure, not only a timeout, ends up here and leaves the result empty.
                    Logger.WriteLineWarn("Get login server address time out");
                }
                finally
                {
                    client.Dispose();
                }
            });

            t.Start();
            if (!t.Join(5000))
            {
                try
                {
                    // Abort can itself throw, for example on runtimes that do not support it; that
                    // exception is caught and logged below.
                    t.Abort();
                    Logger.WriteLineWarn("Get login server address thread abort");
                }
                catch (Exception)
                {
                    Logger.WriteLineWarn("Get login server address time out");
                }
            }
            return loginServerAddress;
        }

        /// <summary>
        /// Picks the server by culture: Chinese takes Source[0], Romania takes Source[2], and any
        /// other language takes Source[1]. This needs at least three source entries. The choice is
        /// applied through ChangeParameterValue using a StringParameter that carries the selected
        /// source name.
        /// </summary>
        private void SetAutoServerByCultureInfo()
        {
            var serverParameter = GetParameter<EnumStringParameter>("Server");
            // Despite its name, this call returns a LanguageEnum, which the switch below branches
            // on.
            var currentLanguage = TranslateHelper.IsChineseCultureInfo();
            var sourceValue = string.Empty;
            switch (currentLanguage)
            {
                case LanguageEnum.Chinese:
                    sourceValue = serverParameter.Source[0];
                    break;
                case LanguageEnum.Romania:
                    sourceValue = serverParameter.Source[2];
                    break;
                default:
                    sourceValue = serverParameter.Source[1];
                    break;
            }
            var newValueParameter = new StringParameter
            {
                Section = serverParameter.Section,
                Name = serverParameter.Name,
                Value = sourceValue
            };
            serverParameter.ChangeParameterValue(newValueParameter);
        }

        private void InitializeSystemLanguage()
        {
            // The pattern match also skips a missing parameter, because GetParameter returns null
            // for it.
            if (this.GetParameter<IParameter>("Language") is EnumStringParameter languageParameter)
            {

                languageParameter.Value = TranslateHelper.GetDefaultSystemLanguage();
                languageParameter.ChangeInitialValue();
            }

        }
        /// <summary>
        /// Writes the running assembly's version into VersionNumber before each save, so the file
        /// records which build wrote it. The value is assigned only when it differs.
        /// </summary>
        private void UpdateVersionParameter()
        {
            var versionParameter = GetParameter<StringParameter>("VersionNumber");
            if (versionParameter == null)
            {
                return;
            }
            if (versionParameter.Value != _version)
            {
                versionParameter.Value = _version;
            }
        }

        /// <summary>
        /// Loads one embedded JSON resource per supported language. For an assembly named "Foo" and
        /// language "en-US", the resource name is "Foo.Common.Languages.en-US.json". A missing
        /// resource is skipped without any log.
        /// </summary>
        private void InitializeLanguage()
        {
            var rootNameSpace = GetType().Assembly.GetName().Name;

            foreach (var language in TranslateHelper.SupportedLanguages)
            {
                var targetPath = string.Format("{0}.Common.Languages.{1}.json", rootNameSpace, language);

                using (var stream = GetType().Assembly.GetManifestResourceStream(targetPath))
                {
                    if (stream != null)
                    {
                        var text = new StreamReader(stream).ReadToEnd();
                        TranslateHelper.AddLanguageResource(language, text);
                    }
                }
            }

            //存储的slogan有可能不是通过当前语言设置的
            var slogan = GetValue<string>("Language");
            if (slogan != null)
            {
                TranslateHelper.CurrentLanguage = slogan;
            }
        }

        /// <summary>
        /// Merges UserSetting.conf only when it exists and has sections, but always raises
        /// AccountSettingLoaded, so subscribers run even when there are no user values.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            Logger.WriteLineInfo($"Begin SystemManager OnLogin ");
            var userSetting = _localDataManager.Get<SectionParameters>("UserSetting.conf");
            //如果本地UserSetting没有，需要加载默认的用户设置
            //这种情况出现在用户是首次登录，或者客户端还没有绑定与账户的对应关系
            if (userSetting != null && userSetting.Sections.Any())
            {
                var converter = new ConvertSerislizableParameterToParameterClient();
                var userSettingParameter = converter.GetAllSectionParameters(userSetting.Sections);
                ChangeParameterValue(userSettingParameter);
            }
            OnAccountSettingLoaded();
            Logger.WriteLineInfo($"End SystemManager OnLogin ");
        }

        /// <summary>
        /// 切换账户的时候，通常会重新登录，此时ServerUrl解析的时候，会出现问题，进行重置并重新解析
        /// </summary>
        public void ResetSystemSetting()
        {
            // Reloads only the base and common files; ServerConfig is not rebuilt here, and
            // UserSetting.conf values return only after LoadDataBeforeShowMainPage runs again.
            _parameters.Clear();
            LoadSetting();
            LoadUserCommonSetting();
        }
        /// <summary>
        /// Merge rules: "Server" always replaces the stored entry and gets section "ConnectInfo".
        /// Other existing names are updated in place through the parameter's own
        /// ChangeParameterValue, keeping the same instance. Unknown names are added.
        /// </summary>
        private void ChangeParameterValue(Dictionary<string, IParameter> paras)
        {
            //特殊处理Server的Section，现在2.9.0.3版本Server放在UserCommon文件中了，之前放在UserSetting
            foreach (var parameter in paras)
            {
                if (parameter.Key == "Server")
                {
                    parameter.Value.Section = "ConnectInfo";
                    _parameters[parameter.Key] = parameter.Value;
                    continue;
                }

                if (_parameters.Keys.Contains(parameter.Key))
                {
                    _parameters[parameter.Key].ChangeParameterValue(parameter.Value);
                }
                else
                {
                    _parameters.Add(parameter.Key, parameter.Value);

                }
            }
        }

        /// <summary>
        /// Returns null when the name is missing, or when the stored object cannot be cast to T; in
        /// that case the InvalidCastException is caught and logged as an error.
        /// </summary>
        public T GetParameter<T>(string name) where T : class, IParameter
        {
            T result = null;
            try
            {
                if (_parameters.ContainsKey(name))
                {
                    result = (T)_parameters[name];
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Failed to get parameter {name}. type:{typeof(T)}.ex:{e}");
            }
            return result;
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of any listed type falls through to
        /// defaultValue. A missing name gives a null type and also returns defaultValue. A failed
        /// conversion is not swallowed; ConvertValue throws ArgumentException.
        /// </summary>
        public T GetValue<T>(string name, T defaultValue = default(T))
        {
            var value = defaultValue;
            var parameter = GetParameter<IParameter>(name);

            var parameterType = parameter?.GetType();

            if (parameterType == typeof(StringParameter))
            {
                var stringParameter = (StringParameter)parameter;
                return ConvertValue<T>(stringParameter.Value);
            }

            if (parameterType == typeof(IntParameter))
            {
                var intParameter = (IntParameter)parameter;
                return ConvertValue<T>(intParameter.Value);
            }

            if (parameterType == typeof(LongParameter))
            {
                var longParameter = (LongParameter)parameter;
                return ConvertValue<T>(longParameter.Value);
            }

            if (parameterType == typeof(EnumStringParameter))
            {
                var enumStringParameter = (EnumStringParameter)parameter;
                return ConvertValue<T>(enumStringParameter.Value);
            }

            if (parameterType == typeof(RangeIntParameter))
            {
                var rangeIntParameter = (RangeIntParameter)parameter;
                return ConvertValue<T>(rangeIntParameter.Value);
            }

            if (parameterType == typeof(RangeLongParameter))
            {
                var rangeLongParameter = (RangeLongParameter)parameter;
                return ConvertValue<T>(rangeLongParameter.Value);
            }

            if (parameterType == typeof(BoolParameter))
            {
                var rangeLongParameter = (BoolParameter)parameter;
                return ConvertValue<T>(rangeLongParameter.Value);
            }

            if (parameterType == typeof(EnumStorageDiskParametrer))
            {
                // The parameter object itself is converted, which succeeds only when T is exactly
                // this parameter type, because Convert.ChangeType returns a non-IConvertible value
                // only for its own type.
                return ConvertValue<T>(parameter);
            }

            if (parameterType == typeof(EnumReportStorageParameter))
            {
                return ConvertValue<T>(parameter);
            }

            return value;
        }

        public void SaveUserSetting()
        {
            UpdateVersionParameter();
            // Language, StorageDisks and the device and common sections are excluded here because
            // SaveUserCommonSetting writes them to the other file.
            var settings = _parameters.Values.Where(m => m.IsChanged && m.Name != "Language" && m.Name != "StorageDisks" && m.Section != "DeviceInfo" && m.Section != "SystemDeviceInfo" && m.Section != "UserCommonSetting").ToList();
            //清除UserSetting里面的文件
            if (!settings.Any())
            {
                // With nothing changed, the file is deleted so that stale user values are not
                // merged back on the next login.
                _localDataManager.Delete<SectionParameters>(new SectionParameters { Id = "UserSetting.conf" });
            }
            else
            {
                var convertedSignalValueParamters = new Dictionary<string, IParameter>();
                ConvertToSingalValueParameter(settings, convertedSignalValueParamters);
                // ChangeSectionName changes Section on the objects themselves. Parameters passed
                // through unconverted are live entries of _parameters, so their in-memory section
                // becomes "UserSetting".
                var sections = new ConvertParameterToSerislizableParameterClient().ChangeToSectionParameters(ChangeSectionName(convertedSignalValueParamters, "UserSetting.conf").Values.ToList());


                var sectionParameter = new SectionParameters
                {
                    Id = "UserSetting.conf",
                    Sections = sections
                };
                _localDataManager.Store(sectionParameter);
            }
        }

        /// <summary>
        /// Flattens enum and range parameters into plain String, Int or Long parameters, copying
        /// section, name and value. The first matching case wins, so anything implementing
        /// IParameterBase is kept as is. Types that match no case are dropped. Entries are keyed by
        /// Name, and a name already in the target (for example Language added earlier by
        /// SaveUserCommonSetting) is never overwritten.
        /// </summary>
        private void ConvertToSingalValueParameter(List<IParameter> oldParameters, Dictionary<string, IParameter> newParameters)
        {
            foreach (var parameter in oldParameters)
            {
                IParameter newParameter = null;
                switch (parameter)
                {
                    case IParameterBase _:
                    case EnumReportStorageParameter _:
                    case EnumStorageDiskParametrer _:
                        newParameter = parameter;
                        break;
                    case EnumStringParameter enumStringParameter:
                        newParameter = new StringParameter
                        {
                            Section = enumStringParameter.Section,
                            Name = enumStringParameter.Name,
                            Value = enumStringParameter.Value
                        };
                        break;
                    case RangeIntParameter rangeIntParameter:
                        newParameter = new IntParameter
                        {
                            Section = rangeIntParameter.Section,
                            Name = rangeIntParameter.Name,
                            Value = rangeIntParameter.Value
                        };
                        break;
                    case RangeLongParameter rangeLongParameter:
                        newParameter = new LongParameter
                        {
                            Section = rangeLongParameter.Section,
                            Name = rangeLongParameter.Name,
                            Value = rangeLongParameter.Value
                        };
                        break;
                }

                if (newParameter != null && !newParameters.Keys.Contains(newParameter.Name))
                {
                    newParameters.Add(newParameter.Name, newParameter);
                }
            }
        }
        /// <summary>
        /// Always writes Server together with the StringParameter behind each of its source names,
        /// plus VersionNumber. Language is added only when changed, flattened to a string.
        /// StorageDisks is added only when changed and non-empty. Changed parameters in the device
        /// or common sections, or named StartupAutoRun, are added last.
        /// </summary>
        public void SaveUserCommonSetting()
        {
            UpdateVersionParameter();
            var languageParameter = GetParameter<EnumStringParameter>("Language");
            var storageDisksParamter = GetParameter<EnumStorageDiskParametrer>("StorageDisks");
            var serverParameter = GetParameter<EnumStringParameter>("Server");

            var changedSettings = new Dictionary<string, IParameter>();

            if (languageParameter != null && IsLanguageChanged(languageParameter))
            {
                var language = new StringParameter() { Name = languageParameter.Name, Section = languageParameter.Section, Value = languageParameter.Value };
                changedSettings.Add("Language", language);
            }

            if (storageDisksParamter != null && storageDisksParamter.StorageDiskInfos.Count > 0 && IsStorageDiskChanged(storageDisksParamter))
            {
                changedSettings.Add("StorageDisks", storageDisksParamter);
            }

            if (serverParameter != null)
            {
                changedSettings.Add("Server", serverParameter);

                // Each source entry of Server is the name of a separate StringParameter holding an
                // address, so those parameters are saved alongside it.
                foreach (var server in serverParameter.Source.ToList())
                {
                    var stringServer =
                        GetParameter<StringParameter>(server);
                    changedSettings.Add(server, stringServer); 
                }
            }

            var version = GetParameter<StringParameter>("VersionNumber");
            if (version != null)
            {
                changedSettings.Add("VersionNumber", version);
            }

            var settings = _parameters.Values.Where(m => m.IsChanged && (m.Section == "DeviceInfo" || m.Section == "UserCommonSetting" || m.Section == "SystemDeviceInfo" || m.Name == "StartupAutoRun") && m.Name != "Language" && m.Name != "Server" && m.Name != "StorageDisks").ToList();

            ConvertToSingalValueParameter(settings, changedSettings);
            // All collected parameters, including the live Server, StorageDisks and VersionNumber
            // objects, get section "UserCommonSetting" in memory before serialization.
            var sections = new ConvertParameterToSerislizableParameterClient().ChangeToSectionParameters(ChangeSectionName(changedSettings, "UserCommonSetting.conf").Values.ToList());

            // When nothing is collected, the existing file is left as it is, unlike
            // SaveUserSetting, which deletes its file.
            if (sections.Any())
            {
                var sectionParameter = new SectionParameters
                {
                    Id = "UserCommonSetting.conf",
                    Sections = sections
                };
                _localDataManager.Store(sectionParameter);
            }
            // Cleared after every save, so IsReplaceLoginServer will not replace the server again
            // in this session.
            _needReplaceLoginServer = false;
        }
        /// <summary>
        /// 在这里给parameter中的section重新赋值，因为新老客户端里面的section可能不一样，老的客户端里面，没有区分用户设置和系统设置（所有的section都是UserSetting)
        /// 但是新的客户端区分设置，所以这里就作出相应的改变，老的配置文件UserCommonSetting不用修改
        /// 这样做的原因是防止跨区升级被错误判断保存相应配置单元（跨区升级时）
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        protected Dictionary<string, IParameter> ChangeSectionName(Dictionary<string, IParameter> parameters, string sectionName)
        {
            // Changes the section of every value in the dictionary and returns the same
            // dictionary. Section names other than the two known file ids leave it unchanged.
            switch (sectionName)
            {
                case "UserSetting.conf":
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        var item = parameters.ElementAt(i);
                        item.Value.Section = "UserSetting";
                    }
                    break;
                case "UserCommonSetting.conf":
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        var item = parameters.ElementAt(i);
                        item.Value.Section = "UserCommonSetting";
                    }
                    break;
                default:
                    break;
            }
            return parameters;
        }

        /// <summary>
        /// True only for a parameter that is non-null and has IsChanged set.
        /// </summary>
        private static bool IsStorageDiskChanged(EnumStorageDiskParametrer storageDiskParameter)
        {
            return storageDiskParameter != null && storageDiskParameter.IsChanged;
        }
        private static bool IsLanguageChanged(EnumStringParameter languageParameter)
        {
            return languageParameter != null && languageParameter.IsChanged;
        }

        /// <summary>
        /// 将ValueParameter的value值转换为指定类型的值.
        /// 由于ValueParamter是可用过ToString转换为其他所有类型参数的值。这个地方可能存在类型不合适的问题
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">当前ValuePatrameter的值</param>
        /// <returns></returns>
        private T ConvertValue<T>(object value)
        {
            T result = default(T);
            try
            {
                result = (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception e)
            {
                throw new ArgumentException($"parameter {value} change type to {typeof(T)} failed, {e}");
            }
            return result;
        }

        /// <summary>
        /// Failures, including a missing Setting.conf that yields null sections, are only logged;
        /// the dictionary then keeps whatever it held before.
        /// </summary>
        private void LoadSetting()
        {
            try
            {
                var settings = _localDataManager.Get<SectionParameters>("Setting.conf");
                var converter = new ConvertSerislizableParameterToParameterClient();
                var parameters = converter.GetAllSectionParameters(settings.Sections);
                AddOrUpdateParameteres(_parameters, parameters);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"LoadSetting failed {e}");
            }
        }

        /// <summary>
        /// Whether UserCommonSetting.conf exists decides the path: a stored file is analysed and
        /// merged, while a missing one sets the login-server flag and picks a server from the
        /// account profiles.
        /// </summary>
        private void LoadUserCommonSetting()
        {
            try
            {
                var commomSection = _localDataManager.Get<SectionParameters>("UserCommonSetting.conf");

                if (commomSection != null)
                {
                    _needReplaceLoginServer = false;
                    AnalyseCommonSetting(commomSection);
                }
                else
                {
                    _needReplaceLoginServer = true;
                    LoadProfileConfigs();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"LoadUserCommonSetting failed {e}");
            }
        }

        /// <summary>
        /// Repairs two file forms before merging. With no Server entry, the base Server object is
        /// added. With a Server entry but no VersionNumber, its addresses are remapped. Either
        /// repair triggers SaveUserCommonSetting, which writes the repaired form with a version
        /// number.
        /// </summary>
        private void AnalyseCommonSetting(SectionParameters commomSection)
        {
            bool versionChanged = false;
            var converter = new ConvertSerislizableParameterToParameterClient();
            //从配置文件中读取并转换为参数
            var commonSetting = converter.GetAllSectionParameters(commomSection.Sections);

            if (!commonSetting.Keys.Contains("Server"))
            {
                var server = this.GetParameter<EnumStringParameter>("Server");
                commonSetting.Add("Server", server);
                versionChanged = true;
            }
            else
            {
                if (!commonSetting.Keys.Contains("VersionNumber"))
                {
                    //由于老客户端修改服务器地址方式和老的配置文件造成的问题，专门做该兼容
                    versionChanged = true;
                    ChangeOldServerSetting(commonSetting);
                }
            }

            ChangeParameterValue(commonSetting);

            if (versionChanged)
            {
                SaveUserCommonSetting();
            }
        }

        /// <summary>
        /// 修改添加了区域的客户端的原有的人设置服务器地址的方式
        /// </summary>
        /// <param name="commonSetting"></param>
        private void ChangeOldServerSetting(Dictionary<string, IParameter> commonSetting)
        {
            var oldServerParameter = commonSetting["Server"] as EnumStringParameter;
            var preServerParameter = _parameters["Server"] as EnumStringParameter;

            var preStringParameters = preServerParameter?.Source.ToList();
            if (preStringParameters == null)
            {
                return;
            }
            var oldSources = oldServerParameter?.Source.ToList();
            var oldValue = oldServerParameter?.Value;

            if (oldSources == null)
            {
                return;
            }

            var stringParameters = new List<StringParameter>();
            foreach (var item in preStringParameters)
            {
                // Every base source name must exist in _parameters and must not already be a key
                // of commonSetting, or the indexer or Add throws.
                var parameter = _parameters[item];
                stringParameters.Add(parameter as StringParameter);
                commonSetting.Add(parameter.Name, parameter);
            }

            foreach (var stringParameter in stringParameters)
            {
                for (int i = 0; i < oldSources.Count; i++)
                {
                    if (stringParameter.Value == oldSources[i])
                    {
                        oldSources[i] = stringParameter.Name;
                        // Only the first matching slot is renamed per base parameter; any
                        // remaining duplicates are collapsed by Distinct below.
                        break;
                    }
                }
                if (stringParameter.Value == oldValue)
                {
                    oldValue = stringParameter.Name;
                }
            }

            //去重后再次赋值
            var newSources = oldSources.Distinct().ToList();
            oldServerParameter.ChangeSource(newSources, oldValue);
            // Iterates the list before de-duplication, but the key check means each leftover
            // address creates only one new parameter.
            foreach (var source in oldSources)
            {
                if (commonSetting.Keys.Contains(source))
                {
                    continue;
                }
                var newString = new StringParameter
                {
                    Name = source,
                    Value = source,
                    Section = "UserCommonSetting"
                };
                commonSetting.Add(source, newString);
            }
        }

        //创建一个账户的配置文件
        private void LoadProfileConfigs()
        {
            var accountProfile = _localDataManager.AccountProfileConfig;

            if (accountProfile != null && accountProfile.AccountProfileItems.Count > 0)
            {
                bool resetServer = false;
                var accountProfileList = accountProfile.AccountProfileItems;
                foreach (var accountProfileItem in accountProfileList)
                {
                    var lastSevrer = accountProfileItem.ServerAddress;
                    var serverSelect = GetParameter<EnumStringParameter>("Server");
                    var str = serverSelect.Source.FirstOrDefault(x => x.Contains(lastSevrer));
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Assigned directly rather than through ChangeParameterValue, unlike the
                        // culture fallback.
                        serverSelect.Value = str;
                        resetServer = true;
                        break;
                    }
                }

                //不存在相同服务器
                if (!resetServer)
                {
                    SetAutoServerByCultureInfo();
                }
            }
            else
            {
                SetAutoServerByCultureInfo();
            }

        }

        /// <summary>
        /// The first registration of a name wins; a later parameter with the same name is ignored
        /// rather than replacing it.
        /// </summary>
        public void AddServerItemParameter(IParameter parameter)
        {
            if (!_parameters.Keys.Contains(parameter.Name))
            {
                _parameters.Add(parameter.Name, parameter);
            }
        }

        /// <summary>
        /// Unlike ChangeParameterValue, this replaces existing entries with the new instances, so
        /// the last source loaded wins for a given key.
        /// </summary>
        private void AddOrUpdateParameteres(Dictionary<string, IParameter> parameters, Dictionary<string, IParameter> sourceParameters)
        {
            foreach (var parameter in sourceParameters)
            {
                if (parameters.ContainsKey(parameter.Key))
                {
                    parameters[parameter.Key] = parameter.Value;
                }
                else
                {
                    parameters.Add(parameter.Key, parameter.Value);
                }
            }
        }

        /// <summary>
        /// Raised synchronously on the calling thread; it is virtual so that subclasses can add
        /// work around the notification.
        /// </summary>
        protected virtual void OnAccountSettingLoaded()
        {
            AccountSettingLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
