/*
 * Drives the Mac program from end to end. Each test gets a CloudServer started from the Mac seed,
 * with the seeded records moved into the last month and preview and VID files stored for the first
 * record's two images. The test then starts the program through MacProgram, sends it terminal
 * lines and waits on its window listings. The constructor builds the server and Dispose stops it,
 * so every test has a fresh server on its own port. Tests that check what survives a restart quit
 * one program and start a second on the data it left. OpenReportEditor and WriteVid are the shared
 * steps for the report and display tests.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using miviVel.Server;
using Xunit;

namespace miviVel.Tests.Mac
{
    /// <summary>
    /// The jobs of the program, each from MainClass on the Cocoa stand-in, driven by its terminal
    /// lines, against the server stand-in on a free port. Its storage holds the images of the first
    /// record: a single image and a cine of three frames.
    /// </summary>
    public class MacProgramTests : IDisposable
    {
        /// <summary>
        /// This is the logged-in account's folder under the program's data folder. The preview
        /// document and any template OpenReportEditor adds are looked for here. Because
        /// StartWithServer clears the data folder, it starts empty.
        /// </summary>
        private const string ReportFolder = MacProgram.DataFolder + "/a0000001";

        /// <summary>
        /// A PNG picture of 4 x 2 pixels: the previews and every frame of the images.
        /// </summary>
        private static readonly byte[] Picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGP4z8AARwzIHABvqgf5gNwAKAAAAABJRU5ErkJggg==");

        /// <summary>
        /// The server is started per test in the constructor and stopped in Dispose. Tests reach
        /// its stored files, saved reports and message handlers directly.
        /// </summary>
        private readonly CloudServer _server;

        public MacProgramTests()
        {
            _server = new CloudServer(Path.Combine(AppContext.BaseDirectory, "Mac", "mac-seed.json"));
            // The main window lists the records of the last three years: the seeded ones move to last month.
            var shift = DateTime.UtcNow.Date.AddMonths(-1) - new DateTime(2025, 6, 1);
            // Every seeded record moves by the same span: the day one month before today minus the
            // fixed reference day. Their spacing is kept, and a record created on the reference
            // day lands exactly one month before today.
            foreach (var record in _server.Seed.ExamRecords)
            {
                record.CreateTime += shift;
            }
            // Port 0 lets the server pick a free port; tests read the chosen one from Port when
            // pointing the program at it.
            _server.Start(0);
            // Stored files are keyed by kind and image id, and both images get the same PNG
            // preview.
            _server.Files.Put("png-d001", Picture);
            _server.Files.Put("png-d002", Picture);
            // The VIDs differ in length: d001 holds one frame and d002 a cine of three, which the
            // display test steps through from 1 / 3 to 3 / 3.
            _server.Files.Put("vid-d001", WriteVid(1));
            _server.Files.Put("vid-d002", WriteVid(3));
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void ServerSetting_KeepsTheAddedServerForTheNextStart()
        {
            // The first start clears the data and adds the server. Quit must end the process
            // within its 30 seconds, so the second program does not run beside the first.
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                Assert.True(program.Quit());
            }
            // This program is started without ClearData, so it reads what the first run left. The
            // added server must follow the three built-in choices in the combo box.
            using (var program = new MacProgram())
            {
                program.WaitFor("LoginController");
                program.Send("act LoginController ShowServerSetting ServerButton");
                program.WaitFor($"ServerComboBox (NSComboBox) \"127.0.0.1:{_server.Port}\" of [China, International, Romania, 127.0.0.1:{_server.Port}]");
            }
        }

        [Theory]
        [InlineData("127.0.0.1 9201", "alert: The server address must not contain spaces")]
        [InlineData("9201", "alert: Check the server address")]
        public void ServerSetting_RefusesAWrongAddress(string address, string alert)
        {
            // No server added by an earlier test may remain, so the combo box is expected to hold
            // only its built-in entries.
            MacProgram.ClearData();
            using (var program = new MacProgram())
            {
                program.WaitFor("LoginController");
                program.Send("act LoginController ShowServerSetting ServerButton", $"set ServerSettingController.ServerText {address}",
                    "act ServerSettingController OnBtnAddClick: BtnAdd");
                program.WaitFor(alert);
                // "answer" closes the alert; afterwards the combo box must still show its default
                // choice and no added entry.
                program.Send("answer");
                program.WaitFor("ServerComboBox (NSComboBox) \"International\" of [China, International, Romania]");
            }
        }

        [Theory]
        [InlineData("doctor", "doctor123", "MainViewController")]
        [InlineData("doctor", "wrong", "HintLabel (NSTextField) \"Wrong password\" Red")]
        [InlineData("nobody", "doctor123", "HintLabel (NSTextField) \"The account does not exist\" Red")]
        public void Login_OpensTheMainWindowOrShowsWhyNot(string account, string password, string shown)
        {
            // A good login is shown by the main window opening; each failing one by a red hint on
            // the login window.
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Login(account, password);
                program.WaitFor(shown);
            }
        }

        [Theory]
        [InlineData("on", "MainViewController")]
        [InlineData("off", "PasswordText (NSSecureTextField) \"\"")]
        public void Login_KeepsAutoLoginAndThePasswordForTheNextStart(string autoLogin, string shown)
        {
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Send($"set LoginController.CB_AutoLogin {autoLogin}", "act LoginController OnAutoLoginClick: CB_AutoLogin");
                program.Login("doctor", "doctor123");
                program.WaitFor("MainViewController");
                Assert.True(program.Quit());
            }
            // The second start keeps the first run's data. With auto-login on, it is expected to
            // reach the main window without a login; with it off, it stays on the login window
            // with an empty password. Either way the account name is filled in.
            using (var program = new MacProgram())
            {
                var listing = program.WaitFor(shown);
                Assert.Contains("AccountNameText (NSTextField) \"doctor\"", listing);
            }
        }

        [Fact]
        public void MainWindow_ListsSearchesAndFiltersTheExamRecords()
        {
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Login("doctor", "doctor123");
                // The default listing holds the to-do records only, so the finished record must be
                // absent.
                var listing = program.WaitFor("Ana Pop");
                Assert.Contains("Ion Ionescu", listing);
                Assert.DoesNotContain("Maria Stan", listing);

                // Typing into the search box filters with no action line sent, and "Ion" leaves
                // one row.
                program.Send("set MainViewController.SearchText Ion");
                program.WaitFor("RemedicalTable (NSTableView) 1 rows", l => l.Contains("Ion Ionescu"));

                // A set line with no text empties the search, which brings back both to-do rows.
                program.Send("set MainViewController.SearchText");
                program.WaitFor("RemedicalTable (NSTableView) 2 rows");
                // Turning Finished on is expected to turn To do off, so the list switches to the
                // finished record alone.
                program.Send("set MainViewController.FinishedCheckBox on", "act MainViewController OnFinishedChecked: FinishedCheckBox");
                listing = program.WaitFor("Maria Stan");
                Assert.Contains("TODOCheckBox (NSButton) \"To do\" off", listing);
                Assert.DoesNotContain("Ana Pop", listing);
            }
        }

        [Fact]
        public void MainWindow_FinishesARecordAndRecoversAFinishedOne()
        {
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Login("doctor", "doctor123");
                program.WaitFor("Ana Pop");
                // Row 1 is the first record; completing it moves it out of the to-do list and
                // leaves one row.
                program.Send("select MainViewController.RemedicalTable 1", "act MainViewController OnRemedicalTableSelected: RemedicalTable",
                    "act MainViewController OnCompleteButtonClick: CompleteButton");
                program.WaitFor("RemedicalTable (NSTableView) 1 rows", l => l.Contains("Ion Ionescu") && !l.Contains("Ana Pop"));

                // The finished list now holds the seeded finished record at row 0 and the one just
                // completed.
                program.Send("set MainViewController.FinishedCheckBox on", "act MainViewController OnFinishedChecked: FinishedCheckBox");
                program.WaitFor("RemedicalTable (NSTableView) 2 rows", l => l.Contains("0: P003 | Maria Stan") && l.Contains("Ana Pop"));
                // Reverting row 0 returns that record to to-do, so the finished list keeps only
                // the completed one.
                program.Send("select MainViewController.RemedicalTable 0", "act MainViewController OnRemedicalTableSelected: RemedicalTable",
                    "act MainViewController OnRevertButtonClick: RevertButton");
                program.WaitFor("RemedicalTable (NSTableView) 1 rows", l => l.Contains("Ana Pop") && !l.Contains("Maria Stan"));

                // With To do on, the list holds the reverted record and the record left untouched.
                program.Send("set MainViewController.TODOCheckBox on", "act MainViewController OnTODOChecked: TODOCheckBox");
                program.WaitFor("RemedicalTable (NSTableView) 2 rows", l => l.Contains("Maria Stan") && l.Contains("Ion Ionescu"));

                // Toggling Finished on and off again checks that the list follows each change. Off
                // returns to the to-do records with the main window's tabs shown.
                program.Send("set MainViewController.FinishedCheckBox on", "act MainViewController OnFinishedChecked: FinishedCheckBox");
                program.WaitFor("RemedicalTable (NSTableView) 1 rows", l => l.Contains("Ana Pop"));
                program.Send("set MainViewController.FinishedCheckBox off", "act MainViewController OnFinishedChecked: FinishedCheckBox");
                program.WaitFor("RemedicalTab (NSTabView) tabs [Exam images], Reports", l => l.Contains("Ion Ionescu"));
            }
        }

        [Fact]
        public void DisplayWindow_ShowsAndPlaysTheFramesOfAnImage()
        {
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Login("doctor", "doctor123");
                program.WaitFor("Ana Pop");
                // Selecting the first record lists its two remote images, and row 1 is the cine of
                // three frames.
                program.Send("select MainViewController.RemedicalTable 1", "act MainViewController OnRemedicalTableSelected: RemedicalTable");
                program.WaitFor("RemoteExamTable (NSTableView) 2 rows", l => l.Contains("1: Liver"));
                program.Send("select MainViewController.RemoteExamTable 1", "act MainViewController OnOpenRemoteExamButtonClick: OpenRemoteExamButton");
                // The display window opens on the first of three frames.
                program.WaitFor("IndexCountTextField (NSTextField) \"1 / 3\"");

                program.Send("act DisplayViewController OnNextButtonClick: NextButton");
                program.WaitFor("IndexCountTextField (NSTextField) \"2 / 3\"");
                program.Send("act DisplayViewController OnPrevButtonClick: PrevButton");
                program.WaitFor("IndexCountTextField (NSTextField) \"1 / 3\"");
                // Playing runs through the frames and stops on the last, where the play button
                // shows the play symbol again and the counter reads 3 / 3.
                program.Send("act DisplayViewController OnPlayButtonClick: PlayButton");
                var listing = program.WaitFor("IndexCountTextField (NSTextField) \"3 / 3\"", l => l.Contains("PlayButton (NSButton) \"▶\""));
                Assert.Contains("TimeBar (NSSlider) 1", listing);
            }
        }

        [Fact]
        public void ReportEditor_FillsTheTemplateAndSavesTheReportOfTheRecord()
        {
            using (var program = OpenReportEditor())
            {
                // Saving keeps the report locally. Once the alert is answered, the editor closes
                // and the record's report table shows one local report.
                program.Send("act ReportEditorViewController OnSaveButtonClick: SaveButton");
                program.WaitFor("alert: The report is saved");
                program.Send("answer");
                var listing = program.WaitFor("ReportInfoTable (NSTableView) 1 rows");
                Assert.Contains("0: Local report | doctor |", listing);
                Assert.DoesNotContain("ReportEditorViewController", listing);
            }
        }

        [Fact]
        public void ReportEditor_SubmitsTheReportOnceTheMissingImagesAreConfirmed()
        {
            using (var program = OpenReportEditor())
            {
                // No image has been picked, so submitting asks first. "answer 2" takes the second
                // button, which keeps the editor open and sends nothing to the server.
                program.Send("act ReportEditorViewController OnSubmitButtonClick: SubmitButton");
                program.WaitFor("alert: The report has no image. Submit it anyway?");
                program.Send("answer 2");
                program.WaitFor("ReportEditorViewController");
                Assert.Empty(_server.Reports.ReportsOf("r001"));

                program.Send("act ReportEditorViewController OnSubmitButtonClick: SubmitButton");
                program.WaitFor("alert: The report has no image. Submit it anyway?");
                // "answer 1" confirms, and the wait also polls the server's stored reports until
                // one arrives for the record.
                program.Send("answer 1");
                program.WaitFor("MainViewController", l => !l.Contains("ReportEditorViewController") && _server.Reports.ReportsOf("r001").Count == 1);

                // Selecting the record again reloads its reports, which are now listed as
                // submitted.
                program.Send("select MainViewController.RemedicalTable 1", "act MainViewController OnRemedicalTableSelected: RemedicalTable");
                program.WaitFor("0: Submitted report | doctor |");
            }
        }

        [Fact]
        public void ReportPreview_WritesTheFilledReportToPreviewDocx()
        {
            using (var program = OpenReportEditor())
            {
                // The mouseDown on the image well and the pick of rows 0 and 1 put both record
                // images into the report before previewing.
                program.Send("act ReportEditorViewController mouseDown: ReportImages", "select ReportEditorViewController.ReportImageTable 0,1",
                    "act ReportEditorViewController OnPreviewButtonClick: PreviewButton");
                var preview = Path.Combine(ReportFolder, "preview.docx");
                // The preview button's label is already in the listing, so the wait really rests
                // on its condition: the preview file appearing in the account folder.
                program.WaitFor("PreviewButton (NSButton) \"Preview\"", _ => File.Exists(preview));
                // A docx is a zip archive: the body text is in word/document.xml and the embedded
                // pictures are under media/, one per picked image, so two here.
                using (var document = ZipFile.OpenRead(preview))
                using (var reader = new StreamReader(document.GetEntry("word/document.xml").Open()))
                {
                    var text = reader.ReadToEnd();
                    Assert.Contains("Ana Pop", text);
                    Assert.Contains("Liver of normal size", text);
                    Assert.Contains("Normal kidneys", text);
                    Assert.Equal(2, document.Entries.Count(e => e.FullName.StartsWith("media/")));
                }
            }
        }

        /// <summary>
        /// On a template of one image, the well takes the focused exam image alone and is emptied when
        /// none is picked; the report goes out on the template picked in the editor.
        /// </summary>
        [Fact]
        public void ReportEditor_SubmitsOnThePickedTemplateWithOneImageInItsWell()
        {
            // The template holds one paragraph with a single image well tagged LiverImage.
            var template = new ReportTemplateDocument { Id = "Liver", Name = "Liver" };
            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(template);
            paragraph.AddElement(new InputImage(paragraph) { Tag = new ElementTag("LiverImage", "LiverImage", false, ElementTagType.General) });
            template.AddBlock(paragraph);
            using (var program = OpenReportEditor(template))
            {
                // With the Liver template picked and both rows selected, only the second image
                // ends up in its well.
                program.Send("set ReportEditorViewController.ReportTemplateSelect Liver",
                    "act ReportEditorViewController OnReportTemplateSelected: ReportTemplateSelect",
                    "act ReportEditorViewController mouseDown: LiverImage", "select ReportEditorViewController.ReportImageTable 0,1");
                program.WaitFor("LiverImage (InputImageView)\n      d002 (NSImageView)", l => !l.Contains("d001 (NSImageView)"));
                // Clearing the selection empties the well.
                program.Send("select ReportEditorViewController.ReportImageTable none");
                program.WaitFor("ReportImageTable (NSTableView) 2 rows, selected []", l => !l.Contains("d002 (NSImageView)"));
                // Row 1 is picked before submitting, yet the missing-image alert is still
                // expected, and it is confirmed with "answer 1".
                program.Send("select ReportEditorViewController.ReportImageTable 1", "act ReportEditorViewController OnSubmitButtonClick: SubmitButton");
                program.WaitFor("alert: The report has no image. Submit it anyway?");
                program.Send("answer 1");
                program.WaitFor("MainViewController", l => !l.Contains("ReportEditorViewController") && _server.Reports.ReportsOf("r001").Count == 1);

                // The stored report carries the serialized template, which must be the picked
                // Liver one. The well's value comes back as a file value message.
                var report = _server.Reports.ReportsOf("r001").Single();
                Assert.Equal("Liver", new ReportTemplateJsonSerializer().DeSerializeJson(report.Template).Name);
                Assert.Equal("ReportFileElementValueMessage", report.ReportElementValues.Single(e => e.ElementTag.Id == "LiverImage").ElementValue.Tag.Name);
            }
        }

        [Fact]
        public void Quit_LogsOff()
        {
            var loggedOff = new ManualResetEventSlim();
            // The original logoff handler is wrapped, so the server still answers as before while
            // the event records that a logoff arrived.
            var logoff = _server.Handlers[LoginTags.Logoff.Id];
            _server.Handlers[LoginTags.Logoff.Id] = (connection, message) =>
            {
                loggedOff.Set();
                return logoff(connection, message);
            };
            using (var program = MacProgram.StartWithServer(_server.Port))
            {
                program.Login("doctor", "doctor123");
                program.WaitFor("MainViewController");
                Assert.True(program.Quit());
            }
            // The logoff is checked only after the program has ended, and up to five seconds are
            // allowed for it to be seen.
            Assert.True(loggedOff.Wait(5000));
        }

        /// <summary>
        /// A VID file of that many frames.
        /// </summary>
        private static byte[] WriteVid(int frameCount)
        {
            // AlsarenImageData writes to a file path, so the VID is built in a uniquely named
            // temporary file, read back into memory and deleted.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vid");
            using (var imageData = new AlsarenImageData(path, OperationMode.Create))
            {
                // One probe is added before the frames. Each frame is the same PNG given its 4 x 2
                // size, with frame indexes running from 0.
                imageData.AddProbe(new AlsarenProbe("C5", (AlsarenProbeType)1, new AlsarenApplication("a", "a", "Liver", "Abdomen", true), 20));
                for (var index = 0; index < frameCount; index++)
                {
                    imageData.AddImage(new AlsarenImage(index, 4, 2, Picture));
                }
            }
            // The file is read only after the using block has disposed the writer.
            var content = File.ReadAllBytes(path);
            File.Delete(path);
            return content;
        }

        /// <summary>
        /// Logged in, the first record's report editor open, filled from the template: findings typed,
        /// two diagnosis terms picked. A template given is among the account's own.
        /// </summary>
        private MacProgram OpenReportEditor(ReportTemplateDocument template = null)
        {
            // StartWithServer clears the data folder, so the template is written after it; a
            // template written earlier would be deleted.
            var program = MacProgram.StartWithServer(_server.Port);
            if (template != null)
            {
                Directory.CreateDirectory(Path.Combine(ReportFolder, "ReportTemplates"));
                template.Save(Path.Combine(ReportFolder, "ReportTemplates", template.Name + ".json"), new ReportTemplateJsonSerializer());
            }
            program.Login("doctor", "doctor123");
            program.WaitFor("Ana Pop");
            // Row 1 is the first record, whose images the constructor stored.
            program.Send("select MainViewController.RemedicalTable 1", "act MainViewController OnRemedicalTableSelected: RemedicalTable");
            // As a person does: the record's images are listed with their previews before the report is opened.
            program.WaitFor("0: Abdomen (image of", l => l.Contains("1: Liver (image of"));
            program.Send("act MainViewController OnReportButtonClick: ReportButton");
            program.WaitFor("PatientName (NSTextField) \"Ana Pop\"");
            // The findings are typed and summary rows 0 and 4 are picked; the wait checks that row
            // 4 shows as picked in the listing.
            program.Send("set ReportEditorViewController.ReportDescription Liver of normal size.",
                "select ReportEditorViewController.ReportSummary 0,4");
            program.WaitFor("*4: Normal kidneys");
            return program;
        }
    }
}
