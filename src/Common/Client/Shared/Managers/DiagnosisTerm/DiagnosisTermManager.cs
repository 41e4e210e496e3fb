/*
 * Manages diagnostic term templates. When built, it copies the embedded Chinese and English JSON
 * term files for each configured source into the local miviVel folder, and it reads sign strings
 * from a Sign.json file. InilizationTemplate then fills the template list with system and user
 * templates and loads the default one. Load fills a template's categories lazily: first from the
 * JSON file, then from stored user data, then from a legacy XML file. AddTerm, UpdateTerm and
 * RemoveTerm change the selected template, and SaveChanged stores only its user-level parts, which
 * Load merges back later. Callers must call InilizationTemplate or set SelectedTemplate before any
 * term edit, because those methods dereference _selectedTemplate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm {
    public class DiagnosisTermManager:IDiagnosisTermManager, IClientManager, IDisposable, ICacheManager {
        #region Events
        public event EventHandler SelectedTemplateChanged;
        public event EventHandler<TermItemChangedEventArgs> TermItemChanged;
        public event EventHandler<TermChangedEventArgs> TermChanged;
        public event EventHandler<TermKeyWordChangedEventArgs> TermKeyWordChanged;
        public event EventHandler<TermKeyBoardArgs> TermKeyBoardClick;
        public event EventHandler<TermTemplateChangedEventArgs> TermTemplatesChanged;
        public event EventHandler<TermSelectedArgs> SelectTermCompleted;
        #endregion events
        #region Properties
        /// <summary>
        /// Declared as IEnumerable but created as a List&lt;string&gt;. InitializeSigns and
        /// ClearCache cast it to IList&lt;string&gt; to add and clear, so it must stay a list.
        /// </summary>
        public IEnumerable<string> SignValues { get; }

        #endregion Properties
        #region Variables
        /// <summary>
        /// Only "Chinese" or "English". It picks the system JSON file, forms part of the storage
        /// key in Load, names the legacy XML file and is saved with each TemplateStorageInfo.
        /// </summary>
        private readonly string _language;
        /// <summary>
        /// Template names act as keys: every add first checks that the name is not already taken. A
        /// template's categories are empty until Load fills them.
        /// </summary>
        private readonly IList<TermTemplate> _templates;
        /// <summary>
        /// The selected summaries and descriptions are kept as ordered lists with no repeats. Two
        /// selected items that share a summary share one entry, and removing either item removes
        /// that entry.
        /// </summary>
        private readonly IList<string> _selectedSummarys;
        private readonly IList<string> _selectedDescriptions;
        private TermTemplate _selectedTemplate;
        /// <summary>
        /// Set from the DiagnoseTermSource parameter's Value. The property setter cannot change it
        /// while it is still null.
        /// </summary>
        private string _defaultTemplateName;
        private string _summary;
        private string _keyword;
        private bool _isDescription;
        /// <summary>
        /// Takes a template name and a language and returns the path of the system JSON file that
        /// Load reads.
        /// </summary>
        private readonly Func<string, string, string> _getSystemTermFolderAction;
        private bool _isEditing;
        private readonly ISystemManager _systemManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;
        #endregion Variables
        /// <summary>
        /// signFilePath is a folder that is expected to hold Sign.json, and the empty default skips
        /// signs. The system, local data and platform managers must already be registered with
        /// AppManager.
        /// </summary>
        public DiagnosisTermManager(Func<string,string,string> getSystemTermFolderAction,string signFilePath=""){
            _templates = new List<TermTemplate>();
            _selectedDescriptions=new List<string>();
            _selectedSummarys=new List<string>();
            _getSystemTermFolderAction = getSystemTermFolderAction;
            // Any other current language falls back to English, so "Chinese" gives Chinese and
            // every other value gives English.
            _language = TranslateHelper.CurrentLanguage== "Chinese"? "Chinese": "English";
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            SignValues=new List<string>();
            // 初始化示踪数据
            InitializeTerms();
            InitializeSigns(signFilePath);
        }
        #region Methods
        /// <summary>
        /// Copies the built-in Chinese and English JSON for each configured source into the local
        /// miviVel folder on every start. File.Create truncates, so any earlier copy is replaced
        /// with the embedded one.
        /// </summary>
        private void InitializeTerms() {
            // The assembly name is the prefix of the resource name. For a source named Base, the
            // Chinese resource is "{appName}.Resource.DiagnosticTerms.US.Base.Chinese.json".
            var  appName = GetType().Assembly.GetName().Name;
            var  systemManager = AppManager.Instance.GetManager<ISystemManager>();
            var  platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            var  parameter = systemManager.GetParameter<EnumStringParameter>("DiagnoseTermSource");
            // If the parameter or its source list is missing, nothing is copied and Load later
            // finds no system JSON.
            if (parameter?.Source != null) {
                foreach (var source in parameter.Source) {
                    var chineseInternalResource = $"{appName}.Resource.DiagnosticTerms.US.{source}.Chinese.json";
                    var englishInternalResource = $"{appName}.Resource.DiagnosticTerms.US.{source}.English.json";
                    var parentPath = Path.Combine(platformManager.MiviVelFolder, "DiagnosticTerms","US");
                    var fileDirectoryPath = $"{parentPath}/{source}";
                    if (!Directory.Exists(fileDirectoryPath)){
                        Directory.CreateDirectory(fileDirectoryPath);
                    }
                    var chineseFilePath = $"{fileDirectoryPath}/Chinese.json";
                    var englishFilePath = $"{fileDirectoryPath}/English.json";
                    // File.Create runs even when the resource stream is null, because ?. only
                    // skips the copy. In that case an empty file is left at the path.
                    using (var chineseStream = GetType().Assembly.GetManifestResourceStream(chineseInternalResource)) {
                        using (var file = File.Create(chineseFilePath)) {
                            chineseStream?.CopyTo(file);
                        }
                    }
                    using (var stream = GetType().Assembly.GetManifestResourceStream(englishInternalResource)) {
                        using (var file = File.Create(englishFilePath)) {
                            stream?.CopyTo(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one system template per configured source, then one user template per stored
        /// TemplateStorageInfo whose name is not yet used, so a system name wins a clash. Because
        /// of the name checks, calling it again adds no duplicates. It loads the default template
        /// when that name is in the list, then raises TermTemplatesChanged with null for both
        /// arguments.
        /// </summary>
        public void InilizationTemplate() {
            var  parameter = _systemManager.GetParameter<EnumStringParameter>("DiagnoseTermSource");
            if (parameter?.Source != null) {
                foreach (var termName in parameter.Source) {
                    if (_templates.All(q => q.Name != termName)) {
                        _templates.Add(new TermTemplate(termName,TermElementLevel.System));
                    }
                }
            }
            // Stored entries can exist for the same name in both languages, and the name check
            // keeps only one template for them.
            var userDefinedItems = _localDataManager.GetAll<TemplateStorageInfo>() ;
            foreach (var folder in userDefinedItems) {
                if (_templates.All(q => q.Name != folder.TemplateName)) {
                    _templates.Add(new TermTemplate(folder.TemplateName,TermElementLevel.User));
                }
            }
            // Written straight to the field because the DefaultTemplateName setter ignores writes
            // while the field is null.
            _defaultTemplateName = parameter?.Value;
            // When the default name is not in the list, _selectedTemplate keeps its earlier value,
            // which is null on the first call.
            if (_templates.FirstOrDefault(q => q.Name == _defaultTemplateName) != null) {
                var  result =Load(_defaultTemplateName);
                _selectedTemplate = result;
            }
            // ReSharper disable once ExplicitCallerInfoArgument
            TermTemplatesChanged?.Invoke(this,new TermTemplateChangedEventArgs(null,null));
        }

        /// <summary>
        /// A listed template that already has categories is returned as it is, so each template is
        /// filled only once. An unknown name gives a fresh TermTemplate that is not added to
        /// _templates. Sources merge in this order: system JSON, then stored user categories under
        /// the key "name|language", then legacy XML.
        /// </summary>
        private TermTemplate Load(string selectedTemplateName) {
            var  template = _templates.FirstOrDefault(q => q.Name == selectedTemplateName);
            if (template == null){
                template = new TermTemplate();
            } else if (template.Categories.Count > 0) {
                return template;
            }
            var  folderFile = _getSystemTermFolderAction.Invoke(selectedTemplateName, _language);
            if (File.Exists(folderFile)) {
                var  categories = JsonHelper.DeserializerJsonResult<IList<TermCategory>>(File.ReadAllText(folderFile));
                if (categories != null) {
                    template.AddCategories(categories,TermElementLevel.System);
                }
            }
            // For a template named Cardiac in English, the key is "Cardiac|English".
            var  storedItems = _localDataManager.Get<TemplateStorageInfo>($"{selectedTemplateName}|{_language}");
            if (storedItems != null && storedItems.TermCategories.Count > 0) {
                template.AddCategories(storedItems.TermCategories, TermElementLevel.User);
            }

            // 初始化旧版XML存储格式的示踪及自定义数据
            var  oldSaveFolderPath = _platformManager.UserDefinedXmlTermsFolder;
            // The legacy file is read from {UserDefinedXmlTermsFolder}/{template}/{language}.xml.
            if (Directory.Exists(_platformManager.UserDefinedXmlTermsFolder)) {
                var  xmlFileName = Path.Combine(oldSaveFolderPath, selectedTemplateName, $"{_language}.xml");
                if (File.Exists(xmlFileName)) {
                    ParseXmlTerm(xmlFileName, template);
                    // The file is deleted even when parsing failed, because ParseXmlTerm catches
                    // and logs its own errors. Its terms exist only in memory until SaveChanged
                    // stores them.
                    File.Delete(xmlFileName);
                }
            }
            return template;
        }

        /// <summary>
        /// Routes by TermType. Categories go into the template, and applications go into the
        /// category named by ParentName. Items go into the application named ParentName, inside the
        /// category named by RootName, or inside the first category holding such an application
        /// when RootName is empty. If no parent is found the term is dropped without notice, yet
        /// TermChanged still reports it as added.
        /// </summary>
        public void AddTerm(Term term) {
            switch (term.TermType) {
                case TermType.Category:
                    _selectedTemplate.InsertCategory(term as TermCategory);
                    break;
                case TermType.Application:
                    _selectedTemplate.Categories.FirstOrDefault(q=>q.Name==term.ParentName)?.InsertApplication(term as TermApplication);
                    break;
                case TermType.Item:
                    if (term is TermItem termItem) {
                        // RootName tells categories apart when two of them hold an application
                        // with the same name. With RootName empty and ParentName "Liver", the
                        // first category that has a "Liver" application is used.
                        var  category = !string.IsNullOrEmpty(termItem.RootName) ? _selectedTemplate.Categories.FirstOrDefault(m => m.Name==termItem.RootName):
                            _selectedTemplate.Categories.FirstOrDefault(m => m.Applications.Any(q => q.Name == term.ParentName));
                        var  application = category?.Applications.FirstOrDefault(m => m.Name == term.ParentName);
                        application?.AddItem(termItem,TermElementLevel.User);
                    }
                    break;
            }
            // ReSharper disable once ExplicitCallerInfoArgument
            TermChanged?.Invoke(this,new TermChangedEventArgs(term,null));
        }
        /// <summary>
        /// Finds the parent with the same lookup as AddTerm, based on oldTerm. newTerm is cast with
        /// as, so a term of another type is passed on as null. Unlike add and remove, no
        /// TermChanged event is raised here.
        /// </summary>
        public void UpdateTerm(Term oldTerm,Term newTerm) {
            switch (oldTerm.TermType) {
                case TermType.Category:
                    _selectedTemplate.UpdateCategory(oldTerm as TermCategory,newTerm as TermCategory);
                    break;
                case TermType.Application:
                    _selectedTemplate.Categories.FirstOrDefault(q=>q.Name==oldTerm.ParentName)?.UpdateApplication(oldTerm as TermApplication,newTerm as TermApplication);
                    break;
                case TermType.Item:
                    if (oldTerm is TermItem oldtermItem) {
                        var  category = !string.IsNullOrEmpty(oldtermItem.RootName)?_selectedTemplate.Categories.FirstOrDefault(m => m.Name == oldtermItem.RootName):
                            _selectedTemplate.Categories.FirstOrDefault(m => m.Applications.Any(q => q.Name == oldtermItem.ParentName));
                        var  application = category?.Applications.FirstOrDefault(m => m.Name == oldtermItem.ParentName);
                        application?.UpdateItem(oldtermItem,newTerm as TermItem);
                    }
                    break;
            }
        }
        /// <summary>
        /// Uses the same lookup as AddTerm and also removes undefined summaries. TermChanged
        /// carries the removed term in its second argument.
        /// </summary>
        public void RemoveTerm(Term term) {
            switch (term.TermType) {
                case TermType.Category:
                    _selectedTemplate.RemoveCategory(term as TermCategory);
                    break;
                case TermType.Application:
                    _selectedTemplate.Categories.FirstOrDefault(q=>q.Name==term.ParentName)?.RemoveApplication(term as TermApplication);
                    break;
                case TermType.Item:
                    if (term is TermItem termItem) {
                        var  category = !string.IsNullOrEmpty(termItem.RootName)? _selectedTemplate.Categories.FirstOrDefault(m => m.Name==termItem.RootName):
                            _selectedTemplate.Categories.FirstOrDefault(m => m.Applications.Any(q => q.Name == term.ParentName));
                        var  application = category?.Applications.FirstOrDefault(m => m.Name == term.ParentName);
                        application?.RemoveItem(term as TermItem);
                    }
                    break;
                // Undefined summaries are found only through ParentName, in the first category
                // that has a matching application. RootName is not used here.
                case TermType.UndefinedSummary:
                    _selectedTemplate.Categories.FirstOrDefault(m => m.Applications.Any(q => q.Name == term.ParentName))?.Applications.FirstOrDefault(m => m.Name == term.ParentName)?.RemoveUnfinedSummary(term as TermElement);
                    break;
            }
            // ReSharper disable once ExplicitCallerInfoArgument
            TermChanged?.Invoke(this,new TermChangedEventArgs(null,term));
        }

        /// <summary>
        /// When the selected template has no user-level parts, its stored entry is deleted by
        /// template name. Otherwise the reduced copy from GetChanged is stored with the language.
        /// Any exception is logged and swallowed, so callers get no failure signal.
        /// </summary>
        public void SaveChanged() {
            try{
                if (_localDataManager != null && SelectedTemplate!=null) {
                    var list = GetChanged();
                    if (list.Count == 0) {
                        _localDataManager.Delete<TemplateStorageInfo>(SelectedTemplate.Name);
                        return;
                    };
                    var storageInfo = new TemplateStorageInfo(list, SelectedTemplate.Name, _language);
                    _localDataManager.Store(storageInfo);
                }
            }catch(Exception e) {
                Logger.WriteLineError($"Save user defined terms error:{e}");
            }
        }

        /// <summary>
        /// Copies the user-level parts of the selected template as new User-level objects. A user
        /// category is copied whole. In a system category, user applications are copied whole,
        /// while a system application keeps only its user items. Undefined summaries are copied at
        /// every level. For example, system category A with system application B holding one system
        /// item and one user item is stored as A / B with just the user item.
        /// </summary>
        private List<TermCategory> GetChanged() {
            var list = new List<TermCategory>();
            if (_selectedTemplate != null) {
                foreach (var category in _selectedTemplate.Categories) {
                    if (category.Level == TermElementLevel.User) {
                        var  termCategory = new TermCategory(category.Name,TermElementLevel.User);
                        foreach (var application in category.Applications) {
                            var termApplication = new TermApplication(application.Name, TermElementLevel.User);
                            foreach (var termItem in application.Items) {
                                // Each item is rebuilt with the copy's category and application
                                // names as its root and parent names, so Load can merge it back
                                // under the same names.
                                var item = new TermItem(termItem.Description,termItem.Summary,termCategory.Name,termApplication.Name,TermElementLevel.User);
                                termApplication.AddItem(item,TermElementLevel.User);
                            }

                            if (application.UnDefinedSummaries != null && application.UnDefinedSummaries.Count > 0) {
                                foreach (var element in application.UnDefinedSummaries) {
                                    termApplication.AddUnfinedSummary(element);
                                }
                            }
                            termCategory.AddApplication(termApplication, TermElementLevel.User);
                        }
                        list.Add(termCategory);
                    }
                    else {
                        var termCategory = new TermCategory(category.Name, TermElementLevel.User);
                        foreach (var application in category.Applications) {
                            if (application.Level == TermElementLevel.User) {
                                var termApplication = new TermApplication(application.Name, TermElementLevel.User);
                                foreach (var termItem in application.Items) {
                                    var item = new TermItem(termItem.Description, termItem.Summary,
                                        termCategory.Name, termApplication.Name, TermElementLevel.User);
                                    termApplication.AddItem(item, TermElementLevel.User);
                                }

                                if (application.UnDefinedSummaries != null && application.UnDefinedSummaries.Count > 0)
                                {
                                    foreach (var element in application.UnDefinedSummaries){
                                        termApplication.AddUnfinedSummary(element);
                                    }
                                }
                                termCategory.AddApplication(termApplication, TermElementLevel.User);
                            }
                            else {
                                var termApplication = new TermApplication(application.Name, TermElementLevel.User);
                                foreach (var termItem in application.Items) {
                                    if (termItem.Level == TermElementLevel.User) {
                                        var item = new TermItem(termItem.Description, termItem.Summary, termCategory.Name,
                                            termApplication.Name, TermElementLevel.User);
                                        termApplication.AddItem(item, TermElementLevel.User);
                                    }
                                }
                                if (application.UnDefinedSummaries != null && application.UnDefinedSummaries.Count > 0) {
                                    foreach (var element in application.UnDefinedSummaries) {
                                        termApplication.AddUnfinedSummary(element);
                                    }
                                }

                                if (termApplication.Items.Count > 0 || application.UnDefinedSummaries?.Count > 0) {
                                    termCategory.AddApplication(termApplication, TermElementLevel.User);
                                }
                            }
                        }
                        if (termCategory.Applications.Count > 0) {
                            list.Add(termCategory);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Inserts a new name at the front of the list and raises the event. It always stores the
        /// template's categories, whatever their level, so passing an existing name overwrites that
        /// name's stored entry.
        /// </summary>
        public void AddTemplate(TermTemplate termTemplate) {
            if (_templates.FirstOrDefault(q => q.Name == termTemplate.Name) == null) {
                _templates.Insert(0,termTemplate);
                TermTemplatesChanged?.Invoke(this, new TermTemplateChangedEventArgs(termTemplate,null));
            }
            var storageInfo = new TemplateStorageInfo(termTemplate.Categories.ToList(), termTemplate.Name,_language);
            _localDataManager.Store(storageInfo);
        }
        /// <summary>
        /// Changes only the in-memory list. The stored TemplateStorageInfo is left in place, so
        /// InilizationTemplate adds the template back on its next run.
        /// </summary>
        public void RemoveTemplate(TermTemplate termTemplate) {
            if (_templates.FirstOrDefault(q => q.Name == termTemplate.Name) != null) {
                _templates.Remove(termTemplate);
                // ReSharper disable once ExplicitCallerInfoArgument
                TermTemplatesChanged?.Invoke(this, new TermTemplateChangedEventArgs(null,termTemplate));
            }
        }
        public void ClearSelectTermItems() {
            _selectedDescriptions.Clear();
            _selectedSummarys.Clear();
        }
        /// <summary>
        /// Each description and each summary is added only if it is not already present, which
        /// keeps the lists free of repeats.
        /// </summary>
        public void AddSelectedTermItem(TermItem termItem) {
            var  summary = termItem.Summary;
            var  description = termItem.Description;
            if (!_selectedDescriptions.Contains(description)) {
                _selectedDescriptions.Add(description);
            }
            if (!_selectedSummarys.Contains(summary)) {
                _selectedSummarys.Add(summary);
            }
        }
        public void RemoveSelectedTermItem(TermItem termItem) {
            var  summary = termItem.Summary;
            var  description = termItem.Description;
            if (_selectedDescriptions.Contains(description)) {
                _selectedDescriptions.Remove(description);
            }
            if (_selectedSummarys.Contains(summary)) {
                _selectedSummarys.Remove(summary);
            }
        }
        /// <summary>
        /// Handlers run before the clear, so they see the full selection during the call.
        /// Afterwards both lists are emptied for the next selection.
        /// </summary>
        public void FinishSelectedTermItem() {
            // ReSharper disable once ExplicitCallerInfoArgument
            SelectTermCompleted?.Invoke(this,new TermSelectedArgs(_selectedDescriptions,_selectedSummarys));
            ClearSelectTermItems();
        }

        /// <summary>
        /// Only raises the event and does not change the selected template.
        /// </summary>
        public void SelectedTemplateChange() {
            // ReSharper disable once ExplicitCallerInfoArgument
            SelectedTemplateChanged?.Invoke(this,EventArgs.Empty);
        }

        private void OnTermItemChanged(string summary) {
            // ReSharper disable once ExplicitCallerInfoArgument
            TermItemChanged?.Invoke(this,new TermItemChangedEventArgs(summary));
        }
        private void OnKeyWordChanged(string keyword) {
            // ReSharper disable once ExplicitCallerInfoArgument
            TermKeyWordChanged?.Invoke(this,new TermKeyWordChangedEventArgs(keyword));
        }

        /// <summary>
        /// Exports every category of the selected template, both system and user. It throws if
        /// nothing is selected and returns false only when serialization gives an empty string.
        /// </summary>
        public bool ExportTemplate(string fileName) {
            var  jsonString = JsonHelper.SerializerToJsonString(SelectedTemplate.Categories, true);
            if (string.IsNullOrEmpty(jsonString)) {
                return false;
            }
            // Turns every escaped slash in the output into a plain one, so "a\/b" becomes "a/b".
            jsonString = jsonString.Replace("\\/", "/");
            using (var  file = File.Create(fileName)) {
                using (var  sw = new StreamWriter(file)) {
                    sw.Write(jsonString);
                };
            }
            return true;
        }

        /// <summary>
        /// Passes the key value on to subscribers without changing any state here.
        /// </summary>
        public void SetKeyBoardClick(string keyValue) {
            TermKeyBoardClick?.Invoke(this, new TermKeyBoardArgs(keyValue));
        }

        /// <summary>
        /// Appends each entry of the file's Signs to SignValues in file order. If the folder is
        /// empty or the file is missing, SignValues stays empty.
        /// </summary>
        private void InitializeSigns(string signRootPath) {
            if (string.IsNullOrEmpty(signRootPath)) {
                return;
            }
            var  filePath = Path.Combine(signRootPath, "Sign.json");
            if (File.Exists(filePath)) {
                var  signs = JsonHelper.DeserializerJsonResult<Sign>(File.ReadAllText(filePath));
                foreach (var sign in signs.Signs) {
                    ((IList<string>)SignValues).Add(sign);
                }
            }
        }
        /// <summary>
        /// Expects the layout TermType &gt; DiagnoseTerm (Type attribute) &gt; Category &gt;
        /// Application &gt; Item, where Category, Application and Item each have a Name attribute.
        /// For the Description type each item becomes a TermItem with an empty summary. For the
        /// Summary type each item becomes an undefined summary. Every object is User level, so
        /// GetChanged keeps it on the next save.
        /// </summary>
        private void ParseXmlTerm(string filePath,TermTemplate termTemplate) {
            XDocument xdoc;
            try{
            // The reader ignores DTDs, and with XmlResolver set to null it resolves no external
            // resources.
            using (var reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
                xdoc = XDocument.Load(reader);
            }
                var  xElement = xdoc.Element("TermType");
                if (xElement != null){
                    var  xmlTerms = xElement.Elements("DiagnoseTerm");
                    foreach (var  xmlTerm in  xmlTerms) {
                        var  categories = xmlTerm.Elements("Category");
                        foreach (var  category in categories) {
                            var  termCategory=new TermCategory(category.Attribute("Name")?.Value,TermElementLevel.User);
                            var  xmlElements = category.Elements("Application");
                            foreach (var  xmlElement in xmlElements) {
                                var  termApplication=new TermApplication(
                                    xmlElement.Attribute("Name")?.Value,TermElementLevel.User);
                                var  xmlItems = xmlElement.Elements("Item");
                                foreach (var  xmlItem in xmlItems) {
                                    // An application under any other Type value still gets added,
                                    // but with no items.
                                    if (xmlTerm.Attribute("Type")?.Value == "Description") {
                                        var  termItem=new TermItem(xmlItem.Attribute("Name")?.Value,"",
                                            termCategory.Name,termApplication.Name,TermElementLevel.User);
                                        termApplication.AddItem(termItem, TermElementLevel.User);
                                    }
                                    else if (xmlTerm.Attribute("Type")?.Value == "Summary") {
                                        termApplication.AddUnfinedSummary(new TermElement(xmlItem.Attribute("Name")?.Value));
                                    }
                                }
                                termCategory.AddApplication(termApplication,TermElementLevel.User);
                            }
                            termTemplate.AddCategory(termCategory,TermElementLevel.User);
                        }
                    }
                }
            }catch(Exception e) {
                // Categories added before the error stay in the template.
                Logger.WriteLineError($"Parse old user defined terms of xml Exception:{e}");
            }
        }

        /// <summary>
        /// The setter does nothing when the value is null or when the same template is set
        /// again. It loads the new template by name and makes it the default.
        /// </summary>
        public TermTemplate SelectedTemplate {
            get { return _selectedTemplate; }
            set {
                if (value != null && _selectedTemplate != value) {
                    _selectedTemplate = value;
                    // Load fills, by name, the instance held in _templates and its return value is
                    // not used. So value is filled only when it is that listed instance.
                    Load(_selectedTemplate.Name);
                    // The name change is ignored while _defaultTemplateName is still null.
                    DefaultTemplateName = _selectedTemplate.Name;
                }
            }
        }

        /// <summary>
        /// OrderByDescending is a stable sort, so templates of equal level keep their list order,
        /// with newer AddTemplate entries first.
        /// </summary>
        public IEnumerable<TermTemplate> Templates => _templates.OrderByDescending(q=>q.Level);
        /// <summary>
        /// Raises TermItemChanged on every set, even when the value is unchanged, while KeyWord
        /// raises its event only on a real change.
        /// </summary>
        public string Summary {
            get => _summary;
            set {
                _summary = value;
                OnTermItemChanged(value);
            }
        }
        public string KeyWord {
            get=> _keyword;
            set {
                if (_keyword != value) {
                    _keyword = value;
                    OnKeyWordChanged(value);
                }
            }
        }

        public string DefaultTemplateName {
            get => _defaultTemplateName;
            set {
                if (_defaultTemplateName != null && _defaultTemplateName != value) {
                    _defaultTemplateName = value;
                }
            }
        }
        /// <summary>
        /// IsEditing, CanSave and IsDescription are plain flags for callers. No code in this class
        /// reads them.
        /// </summary>
        public bool IsEditing {
            get=> _isEditing;
            set {
                if (_isEditing != value) {
                    _isEditing = value;
                }
            }
        }

        private bool _canSave=true;
        public bool CanSave{
            get=> _canSave;
            set {
                if (_canSave != value) {
                    _canSave = value;
                }
            }
        }
        public bool IsDescription {
            get=> _isDescription;
            set {
                if (_isDescription != value) {
                    _isDescription = value;
                }
            }
        }
        public void Close() {
            
        }

        public void Dispose() {
            
        }

        /// <summary>
        /// Clears the template list and the signs but keeps _selectedTemplate and
        /// _defaultTemplateName. InilizationTemplate can rebuild the list, but signs are read only
        /// in the constructor, so they stay empty after this.
        /// </summary>
        public void ClearCache() {
            _templates.Clear();
            ((IList<string>)SignValues).Clear();
        }
        #endregion Methods
    }
}
