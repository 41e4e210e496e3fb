/*
 * Tests of the diagnosis term feature that run against the shared AppManager singleton. Each test
 * logs in through the PluginsFixture in its constructor and logs off in Dispose, so every test
 * gets its own session. The import tests write JSON to a uniquely named file, drive
 * ImportTemplateViewModel's submit command, and then check the fixture's hints or messages and the
 * manager's Templates. The other tests initialize TermsViewViewModel to load the built-in
 * template, or listen to the concrete manager's TermKeyBoardClick event. The "AppManager"
 * collection keeps xUnit from running these tests in parallel with other classes that use the
 * singleton.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm;
using Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
using Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The diagnosis term window of the logged-in account: importing a term template from a file,
    /// and the term keyboard.
    /// </summary>
    [Collection("AppManager")]
    public class DiagnosisTermTests : IClassFixture<PluginsFixture>, IDisposable
    {
        /// <summary>
        /// Two categories with empty application lists; the first test expects their names back in
        /// this same order.
        /// </summary>
        private const string Categories = "[{\"Name\":\"Liver\",\"Applications\":[]},{\"Name\":\"Kidney\",\"Applications\":[]}]";
        private readonly PluginsFixture _fixture;
        /// <summary>
        /// Resolved from the singleton when each test instance is built; tests that need concrete
        /// members cast this same object to DiagnosisTermManager.
        /// </summary>
        private readonly IDiagnosisTermManager _termManager = AppManager.Instance.GetManager<IDiagnosisTermManager>();

        public DiagnosisTermTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for every test, so each test logs in here and logs off
            // in Dispose.
            _fixture.LogIn();
        }

        public void Dispose()
        {
            _fixture.LogOff();
        }

        private string WriteFile(string content)
        {
            // A GUID in "N" format (32 hex digits, no dashes) gives every written file its own
            // name, so theory rows never overwrite one another's files.
            var path = Path.Combine(_fixture.RootFolder, Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void AnImportedTemplateIsAmongTheTemplates()
        {
            var import = new ImportTemplateViewModel(WriteFile(Categories)) { TemplateName = "Abdomen terms" };
            // WaitClosed runs the submit and waits for the view model to close; the hint and the
            // template are checked only after that.
            PluginsFixture.WaitClosed(import, () => import.SubmitCommand.Execute(null));

            Assert.Contains("ImportTemplateSuccessful", _fixture.Hints);
            var template = _termManager.Templates.Single(t => t.Name == "Abdomen terms");
            Assert.Equal(new[] { "Liver", "Kidney" }, template.Categories.Select(c => c.Name));
        }

        /// <summary>
        /// Nothing is imported without a file or a name, under a name already used, or from a
        /// file that holds no categories; a warning tells which.
        /// </summary>
        [Theory]
        [InlineData(false, "New", Categories, "FileIsRequired")]
        [InlineData(true, "", Categories, "TemplateNameIsRequired")]
        [InlineData(true, "Taken", Categories, "TemplateNameHasExist")]
        [InlineData(true, "Broken", "not json", "TermFileContentError")]
        public void AnImportThatCanNotBeDoneTellsWhy(bool withFile, string name, string content, string warning)
        {
            // The manager outlives the test instance, so this guard adds "Taken" only once across
            // all the theory rows.
            if (!_termManager.Templates.Any(t => t.Name == "Taken"))
            {
                _termManager.AddTemplate(new TermTemplate("Taken", TermElementLevel.User));
            }
            // The count is taken before the submit, so an equal count afterwards shows that no
            // template was added.
            var count = _termManager.Templates.Count();
            var import = new ImportTemplateViewModel(withFile ? WriteFile(content) : string.Empty) { TemplateName = name };
            // Empties the message queue so the assertion sees only what this submit raised.
            while (_fixture.Messages.TryDequeue(out _))
            {
            }

            import.SubmitCommand.Execute(null);

            // Exactly one message must arrive; for the row (true, "Taken", ...) it is
            // "TemplateNameHasExist", because the guard above created that name.
            Assert.Equal(new[] { warning }, _fixture.Messages);
            Assert.Equal(count, _termManager.Templates.Count());
        }

        /// <summary>
        /// The terms the program ships (its DiagnoseTermSource) are offered as a system template,
        /// and the default one comes loaded with its categories and terms.
        /// </summary>
        [Fact]
        public void TheBuiltInTermsAreOfferedAndLoaded()
        {
            new TermsViewViewModel().Initialize();

            var termManager = (DiagnosisTermManager)_termManager;
            var template = _termManager.Templates.Single(t => t.Name == "Abdomen");
            Assert.Equal(TermElementLevel.System, template.Level);
            Assert.Same(template, termManager.SelectedTemplate);
            Assert.Equal(new[] { "Liver", "Gallbladder", "Kidney" }, template.Categories.Select(c => c.Name));
            // Categories[1] is "Gallbladder"; the single item of its second application must have
            // the summary "Gallstone.".
            Assert.Equal("Gallstone.", template.Categories[1].Applications[1].Items.Single().Summary);
        }

        [Fact]
        public void AKeyOfTheKeyboardReachesTheTermManager()
        {
            string typed = null;
            // The handler only records the key value, so the assertion can run after the handler
            // has been removed.
            EventHandler<TermKeyBoardArgs> onKey = (sender, e) => typed = e.KeyValue;
            var termManager = (DiagnosisTermManager)_termManager;
            termManager.TermKeyBoardClick += onKey;
            try
            {
                new KeyBoardViewModel("≥", _termManager).KeyBoardClick.Execute(null);
            }
            finally
            {
                // Removing the handler in finally keeps it off the shared manager even when
                // Execute throws.
                termManager.TermKeyBoardClick -= onKey;
            }

            Assert.Equal("≥", typed);
        }
    }
}
