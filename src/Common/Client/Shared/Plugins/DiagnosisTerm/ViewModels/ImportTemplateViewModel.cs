/*
 * Backs a page that imports a user term template from a UTF-8 JSON file whose path is fixed when
 * the page is built. The submit command checks that the path and the user-entered template name
 * are non-empty. It also checks that no existing template's translated name equals that name. It
 * then reads the file as a list of term categories, wraps them in a new user-level template and
 * hands it to the diagnosis term manager. Failures show a warning message box identified by a key,
 * and the page asks to close after any attempt that gets past the validation checks.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Log;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels
{
    internal class ImportTemplateViewModel : BasePageViewModel, IImportTemplateViewModel
    {
        private string _templateName;
        private readonly IUIManager _uiManager;
        public string FilePath { get; private set; }

        public string TemplateName
        {
            get => _templateName;
            set
            {
                if (_templateName != value)
                {
                    _templateName = value;
                    OnPropertyChanged("TemplateName");
                }
            }
        }

        public ButtonCommand SubmitCommand { get; private set; }

        public ImportTemplateViewModel(string filePath)
        {
            FilePath = filePath;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            SubmitCommand = new ButtonCommand(OnSubmit);
        }


        private void OnSubmit(object o)
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                _uiManager.ShowMessageBox("Warning", "FileIsRequired", MessageBoxButtonEnum.Ok, null);
                return;
            }

            if (string.IsNullOrEmpty(TemplateName))
            {
                _uiManager.ShowMessageBox("Warning", "TemplateNameIsRequired", MessageBoxButtonEnum.Ok, null);
                return;
            }
            var manager = AppManager.Instance.GetManager<IDiagnosisTermManager>();
            // The stored template names are translated before comparing, so the clash check runs
            // against the text the user sees; the comparison is exact and case-sensitive.
            var category = manager.Templates.FirstOrDefault(q => q.Name.Translate() == TemplateName);
            if (category != null)
            {
                _uiManager.ShowMessageBox("Warning", "TemplateNameHasExist", MessageBoxButtonEnum.Ok, null);
                return;
            }
            try
            {
                var template = new TermTemplate(TemplateName, TermElementLevel.User);
                // A missing or unreadable file throws here and ends in the catch below, which
                // shows the same content-error warning as a null parse result.
                var categories = JsonHelper.DeserializerJsonResult<List<TermCategory>>(File.ReadAllText(FilePath, Encoding.UTF8));
                if (categories==null)
                {
                    _uiManager.ShowMessageBox("Warning", "TermFileContentError", MessageBoxButtonEnum.Ok, null);
                    return;
                }
                template.AddCategories(categories, TermElementLevel.User);
                manager.AddTemplate(template);
                _uiManager.ShowHintMessage("ImportTemplateSuccessful");
            }
            catch (Exception ex)
            {
                _uiManager.ShowMessageBox("Warning", "TermFileContentError", MessageBoxButtonEnum.Ok, null);
                Logger.WriteLineDebug($"Import term template error: {ex}");
            }
            finally
            {
                // Runs after success, after a null parse result and after an exception, so the
                // page closes after any import attempt; only the three validation returns above
                // leave it open for the user to correct.
                OnClosedRequest();
            }
        }
    }
}
