using System;
using System.Linq;
using System.Threading;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// Writing a report of an exam record in the editor, its list, preview and QR code, logged in
    /// to the stand-in with a template that has the description and the summary.
    /// </summary>
    [Collection("AppManager")]
    public class ReportTests : IClassFixture<PluginsFixture>, IDisposable
    {
        private readonly PluginsFixture _fixture;
        private readonly ExamRecord _record;

        public ReportTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            _fixture.LogIn();
            var template = new ReportTemplateDocument { Name = "Abdomen", Author = "doctor" };
            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(template);
            paragraph.AddElement(new InputText(paragraph) { Tag = ElementTag.ReportDescription });
            paragraph.AddElement(new InputText(paragraph) { Tag = ElementTag.ReportSummary });
            template.AddBlock(paragraph);
            var templateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
            templateManager.SaveReportTemplate(template);
            templateManager.DefaultReportTemplate = template;
            _record = new ExamRecord { Id = "r001", PatientId = "P001", PatientFirstName = "Ana", PatientLastName = "Pop", CreateTime = new DateTime(2025, 6, 1) };
        }

        public void Dispose()
        {
            _fixture.LogOff();
        }

        private NewReportEditorPageViewModel WriteReport(string description)
        {
            var editor = new NewReportEditorPageViewModel(_record);
            Assert.Equal("Abdomen", editor.SelectedReportTemplate.Name);
            editor.ReportInfo.ElementValues[ElementTag.ReportDescription] = new TextElementValue(description);
            editor.ReportInfo.ElementValues[ElementTag.ReportSummary] = new TextElementValue("Normal.");
            return editor;
        }

        /// <summary>
        /// The default template chosen is the default again once the program has been restarted
        /// and the account has logged in through the main page.
        /// </summary>
        [Fact]
        public void TheDefaultTemplateIsKeptAcrossARestart()
        {
            var template = new ReportTemplateDocument { Name = "Kept", Author = "doctor" };
            var templateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
            templateManager.SaveReportTemplate(template);
            templateManager.DefaultReportTemplate = template;
            _fixture.LogOff();

            _fixture.Restart();
            var mainPage = PluginsFixture.ShowMainPage();
            try
            {
                Assert.Equal("Kept", AppManager.Instance.GetManager<IReportTemplateManager>().DefaultReportTemplate.Name);
            }
            finally
            {
                mainPage.Dispose();
            }
        }

        /// <summary>
        /// The upload runs in the background; the server holds the report once it is done.
        /// </summary>
        private void WaitSubmitted(NewReportEditorPageViewModel editor)
        {
            PluginsFixture.WaitUntil(() => _fixture.Server.Reports.ReportsOf("r001").Any(r => r.Id == editor.ReportInfo.Id));
        }

        /// <summary>
        /// A submitted report reaches the server; the record's report list shows it, and its
        /// preview shows what was written.
        /// </summary>
        [Fact]
        public void ASubmittedReportIsListedAndPreviewed()
        {
            var editor = WriteReport("Liver of normal size.");
            PluginsFixture.WaitClosed(editor, () => editor.SubmitCommand.Execute(null));
            WaitSubmitted(editor);

            var reports = new ReportsListViewModel("r001");
            PluginsFixture.WaitUntil(() => reports.Reports.Any());
            var report = reports.Reports.Single(r => r.Id == editor.ReportInfo.Id);
            Assert.True(report.IsSubmited);

            var preview = new NewPreviewReportPageViewModel(report.ReportInfo);
            Assert.Equal(("Liver of normal size.", "Normal."), (preview.IllnessDescription, preview.Summary));
        }

        /// <summary>
        /// A saved report stays on this computer: the record's reports tab shows it as local,
        /// and it opens again in the editor with what was written.
        /// </summary>
        [Fact]
        public void ASavedReportIsKeptLocally()
        {
            var reportsTab = new ReportsTabItemViewModel();
            try
            {
                var editor = WriteReport("Kept for later.");
                PluginsFixture.WaitClosed(editor, () => editor.SaveCommand.Execute(null));
                Assert.Contains("SaveSuccess", _fixture.Hints);

                PluginsFixture.WaitUntil(() => reportsTab.Reports.Any(r => !r.IsSubmited));
                var local = reportsTab.Reports.First(r => !r.IsSubmited);
                var reopened = new NewReportEditorPageViewModel(_record, local.ReportInfo.Clone());
                Assert.Equal("Kept for later.", reopened.ReportInfo.ElementValues[ElementTag.ReportDescription].GetValue());
            }
            finally
            {
                reportsTab.Dispose();
            }
        }

        /// <summary>
        /// The QR code of a report on the server encodes the share link the server gave.
        /// </summary>
        [Fact]
        public void TheQrCodeOfAReportCarriesItsShareLink()
        {
            var editor = WriteReport("Shared.");
            PluginsFixture.WaitClosed(editor, () => editor.SubmitCommand.Execute(null));
            WaitSubmitted(editor);
            var reports = new ReportsListViewModel("r001");
            PluginsFixture.WaitUntil(() => reports.Reports.Any());
            var report = reports.Reports.First();

            report.CopyCommand.Execute(null);

            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            PluginsFixture.WaitUntil(() => uiManager.GetPageViewModel<IShareRemedicalPageViewModel>() != null);
            var share = (ShareRemedicalPageViewModel)uiManager.GetPageViewModel<IShareRemedicalPageViewModel>();
            Assert.Equal($"http://127.0.0.1:{_fixture.Server.Port}/share/ExamReport/{report.Id}", share.ShareUrl);
            Assert.True(share.QrCodeVisible);
            Assert.NotEmpty(share.QrCodeData);
        }
    }
}
