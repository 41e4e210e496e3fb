using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Common.Vid2.Visuals;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The exam records of the logged-in account: the filter, a record's detail with its images
    /// (the stand-in holds two VID files with their previews), an image opened in the display
    /// page, the local images and measuring.
    /// </summary>
    [Collection("AppManager")]
    public class ExamRecordTests : IClassFixture<PluginsFixture>, IDisposable
    {
        private readonly PluginsFixture _fixture;
        /// <summary>
        /// This field is read when xUnit builds the test class, which happens after it has created
        /// the class fixture, so AppManager is already initialized.
        /// </summary>
        private readonly IExamRecordManager _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();

        public ExamRecordTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            // Previews are QR images of each id, so they differ per image. d001's VID holds one
            // frame and d002's three, which makes d002 the cine.
            foreach (var id in new[] { "d001", "d002" })
            {
                _fixture.Server.Files.Put("png-" + id, QrCodeGenerator.GenerateImage(id));
                _fixture.Server.Files.Put("vid-" + id, WriteVid(id == "d001" ? 1 : 3));
            }
            // This is the content for the third image's carotid model files, and the two files can
            // be told apart by their bytes.
            _fixture.Server.Files.Put("c3d-surface", Frame(1));
            _fixture.Server.Files.Put("c3d-mdl", Frame(2));
            _fixture.LogIn();
            // The filter's start is moved back so the seeded records are listed; the filter test
            // sets it again after Reset.
            _examRecordManager.ExamRecordFilter.StartTime = new DateTime(2025, 1, 1);
        }

        public void Dispose()
        {
            _fixture.LogOff();
        }

        /// <summary>
        /// Each frame is five bytes whose middle byte is the index, so frames and files can be
        /// compared byte for byte.
        /// </summary>
        private static byte[] Frame(int index)
        {
            return new byte[] { 0xFF, 0xD8, (byte)index, 0xFF, 0xD9 };
        }

        /// <summary>
        /// The VID is written under the fixture's root folder and left there. Frames carry a 640 x
        /// 480 size and their index in Frame's bytes.
        /// </summary>
        private byte[] WriteVid(int frameCount)
        {
            var path = Path.Combine(_fixture.RootFolder, Guid.NewGuid().ToString("N") + ".vid");
            using (var imageData = new AlsarenImageData(path, OperationMode.Create))
            {
                imageData.AddProbe(new AlsarenProbe("C5", (AlsarenProbeType)1, new AlsarenApplication("a", "a", "Abdomen", "Abdomen", true), 20));
                for (var index = 0; index < frameCount; index++)
                {
                    imageData.AddImage(new AlsarenImage(index, 640, 480, Frame(index)));
                }
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// The record is selected in the manager before GetSelectedExamDatasAsync is awaited. The
        /// detail view model is created first, and its images view model is returned.
        /// </summary>
        private ExamDatasViewModel ShowRecord(string recordId)
        {
            _examRecordManager.GetLatestExamRecordsAsync(true).Wait();
            _examRecordManager.SelectedExamRecord = _examRecordManager.ExamRecords.Single(r => r.Id == recordId);
            var detail = new ExamRecordDetailViewModel { IsFinished = false };
            AppManager.Instance.GetManager<IExamDataManager>().GetSelectedExamDatasAsync().Wait();
            return detail.ExamDatasViewModel;
        }

        [Fact]
        public void TheDetailOfARecordShowsItsImagesWithTheirPreviews()
        {
            var examDatas = ShowRecord("r001");

            // Previews arrive after the images are listed, so the test waits until both carry
            // bytes.
            PluginsFixture.WaitUntil(() => examDatas.Groups.SelectMany(g => g.ExamDatas).Count(d => d.PreviewImageBytes != null) == 2);
            var images = examDatas.Groups.Single().ExamDatas;
            Assert.Equal(new[] { "d001", "d002" }, images.Select(d => d.Id));
            // d002 counts as a cine and d001 does not, matching their three frames and one frame.
            Assert.Equal(new[] { false, true }, images.Select(d => d.IsCine));
            Assert.Equal(_fixture.Server.Files.Get("png-d002"), images[1].PreviewImageBytes);
            Assert.Contains(images[0].PatienInfoProperties, p => p.Name == "PatientID" && p.Value.StartsWith("P"));
        }

        /// <summary>
        /// The patient section of a record's page, as a shared record opens it, shows the record's
        /// images.
        /// </summary>
        [Fact]
        public void ThePatientSectionOfARecordShowsItsImages()
        {
            // Building the page view model fetches the record's images by itself; the test only
            // waits for them.
            var patient = new ShareExamRecordPageViewModel(new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1")).PatientPageViewModel;

            PluginsFixture.WaitUntil(() => patient.DatasViewModel.Any());
            Assert.True(patient.IsVisible);
        }

        /// <summary>
        /// A record's page hides its actions only when its own record is finished, and a closed
        /// shared-record page no longer follows the records.
        /// </summary>
        [Fact]
        public void ARecordPageFollowsTheFinishingOfItsOwnRecordWhileOpen()
        {
            // r002 is finished in the seed, so it is recovered first so that finishing it is a
            // change.
            _examRecordManager.RecoverFinishedRecordAsync("r002").Wait();
            var open = new ExamRecordInfoViewModel(new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1"));
            var closed = new ShareExamRecordPageViewModel(new ShareExamRecordMessageParameter("r002", "Ion Rusu", "Clinic", "Terminal 1"));
            PluginsFixture.WaitUntil(() => !open.IsBusy && !closed.IsBusy);
            // The r002 page is closed before its record is finished, and it then still shows
            // Finish. The open r001 page keeps its actions because a different record was
            // finished.
            closed.CloseCommand.Execute(null);

            _examRecordManager.FinishRecordAsync("r002").Wait();

            Assert.True(open.FinishCommand.IsVisible && open.WriteReportCommand.IsVisible);
            Assert.True(closed.FinishCommand.IsVisible);
            open.CloseCommand.Execute(null);
        }

        /// <summary>
        /// Opening an image shows the display page, which opens the image's VID on the display
        /// server and has its frames.
        /// </summary>
        [Fact]
        public void AnOpenedImageShowsTheFramesOfItsVid()
        {
            var examDatas = ShowRecord("r001");
            PluginsFixture.WaitUntil(() => examDatas.Groups.SelectMany(g => g.ExamDatas).Count() == 2);
            var cine = examDatas.Groups.Single().ExamDatas.Single(d => d.Id == "d002");

            cine.OpenCommand.Execute(null);

            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var channelManager = AppManager.Instance.GetManager<IDisplayChannelManager>();
            // Opening is asynchronous, so the wait ends when the current display channel holds
            // d002.
            PluginsFixture.WaitUntil(() => channelManager.CurrentDisplayChannel?.ExamData.Id == "d002");
            var page = (MeasureDisplayPageViewModel)uiManager.GetPageViewModel<IAlsarenDisplayPageViewModel>();
            Assert.True(page.IsMovie);
            var channel = channelManager.CurrentDisplayChannel;
            Assert.Equal(3, channel.ImageCount);
            // Frame data is downloaded before it is read, and each frame must come back as the
            // bytes written into the VID.
            channel.DownloadImageDatas();
            Assert.Equal(new[] { Frame(0), Frame(1), Frame(2) }, Enumerable.Range(0, 3).Select(i => AlsarenImage.FromBytes(channel.GetImageData(i)).ImageData));
            page.Dispose();
        }

        /// <summary>
        /// The nurse's comment on the image comes with it; the doctor's own is added, changed and
        /// deleted on the server.
        /// </summary>
        [Fact]
        public void CommentsOnAnImageAreKeptOnTheServer()
        {
            ShowRecord("r001");
            var manager = (ExamDataManager)AppManager.Instance.GetManager<IExamDataManager>();
            var remedical = AppManager.Instance.GetManager<IvCloudClientManager>().Remedical;
            // Reads the comments straight from the server in their stored order, formatted as
            // creator: content (score).
            Func<string[]> serverComments = () => remedical.GetExamDatas("r001").Single(d => d.Id == "d001").Comments
                .Select(c => $"{c.CreatorId}: {c.Content} ({c.Score})").ToArray();
            var comment = new ExamDataComment { ExamDataId = "d001", Score = 3, Content = "Blurred" };

            // The seeded comment from another account stays first, and the new one by the
            // logged-in account follows it.
            manager.CreateCommentAsync(comment).Wait();
            Assert.Contains(comment, manager.ExamDatas.Single(d => d.Id == "d001").Comments);
            Assert.Equal(new[] { "a0000002: Clear image (4)", "a0000001: Blurred (3)" }, serverComments());

            comment.Content = "Sharp";
            comment.Score = 5;
            manager.UpdateCommentAsync(comment).Wait();
            Assert.Equal(new[] { "a0000002: Clear image (4)", "a0000001: Sharp (5)" }, serverComments());

            // The delete relies on the Id the comment carries after CreateCommentAsync.
            manager.DeleteCommentAsync(comment.Id).Wait();
            Assert.Equal(new[] { "a0000002: Clear image (4)" }, serverComments());
        }

        /// <summary>
        /// The third image carries a carotid 3D model: its surface and model files are fetched from the
        /// carotid storage server.
        /// </summary>
        [Fact]
        public void TheCarotidModelOfAnImageIsFetchedIntoTheAccountsFolder()
        {
            ShowRecord("r001");

            // The fetch runs after the record is shown, so the test polls until both files hold
            // the expected bytes.
            var folder = Path.Combine(AppManager.Instance.GetManager<IPlatformManager>().AccountIdFolder, "Carotid3D");
            PluginsFixture.WaitUntil(() => HasContent(Path.Combine(folder, "d003.surface"), Frame(1)) && HasContent(Path.Combine(folder, "d003.mdl"), Frame(2)));
        }

        /// <summary>
        /// A file still being written can throw on reading; that counts as not there yet, and the
        /// caller polls again.
        /// </summary>
        private static bool HasContent(string path, byte[] content)
        {
            try
            {
                return File.Exists(path) && File.ReadAllBytes(path).SequenceEqual(content);
            }
            catch (IOException)
            {
                // Still being written.
                return false;
            }
        }

        /// <summary>
        /// The filter page writes the state into the manager's filter; Reset goes back to the
        /// records to do.
        /// </summary>
        [Fact]
        public void TheFilterChoosesTheRecordsListed()
        {
            // Creating the view model with Finished writes that state into the manager's filter,
            // so the next fetch lists only the finished record.
            var filter = new FilterViewModel(_examRecordManager.ExamRecordFilter) { ExamRecordState = RecordFilterType.Finished };
            _examRecordManager.GetLatestExamRecordsAsync(true).Wait();
            Assert.Equal(new[] { "r002" }, _examRecordManager.ExamRecords.Select(r => r.Id));

            // After Reset the start time is set again, as in the constructor, before fetching the
            // to-do records.
            filter.ResetCommand.Execute(null);
            Assert.Equal(RecordFilterType.ToDo, filter.ExamRecordState);
            _examRecordManager.ExamRecordFilter.StartTime = new DateTime(2025, 1, 1);
            _examRecordManager.GetLatestExamRecordsAsync(true).Wait();
            Assert.Equal(new[] { "r001" }, _examRecordManager.ExamRecords.Select(r => r.Id));
        }

        /// <summary>
        /// Images kept on this computer are listed; worksheets are not.
        /// </summary>
        [Fact]
        public void LocalImagesAreListedButNotWorksheets()
        {
            var localImages = new LocalExamImagesViewModel();
            try
            {
                // A local image and a worksheet are stored for the same record, and only the local
                // image must be listed.
                var manager = AppManager.Instance.GetManager<ILocalExamImageManager>();
                manager.Store(new LocalExamImage(Frame(7), "r001", "local-1"));
                manager.Store(new WorkSheetImage(Frame(8), "r001", "sheet-1"));

                PluginsFixture.WaitUntil(() => localImages.Images.Any());
                Assert.Equal(new[] { "local-1" }, localImages.Images.Select(i => i.Id));
            }
            finally
            {
                // The view model is disposed even when an assertion fails.
                localImages.Dispose();
            }
        }

        /// <summary>
        /// Each tool starts a shape of its kind on the image; an unfinished shape gives way to the
        /// next, undo removes it, and exit leaves measuring.
        /// </summary>
        [Fact]
        public void MeasuringDrawsShapesOnTheImage()
        {
            // The drawing region is set to the 640 x 480 frame size before measuring starts.
            AppManager.Instance.GetManager<IDrawManager>().DrawingRect = new RegionRect(0, 0, 640, 480, 4, 3, AlsarenUnit.cm, AlsarenUnit.cm);
            var measure = new MeasureViewModel();
            var exited = false;
            measure.ExitMeasure += (sender, e) => exited = true;
            try
            {
                // Measuring starts with the line tool and one unfinished straight line.
                measure.OnMeasure();
                Assert.True(measure.IsLineSelected);
                Assert.IsType<StraightLine>(measure.DrawingViewModel.Shapes.Single());

                // Switching to area replaces the unfinished line, so still only one shape exists.
                measure.DrawAreaCommand.Execute(null);
                Assert.True(measure.IsAreaSelected && !measure.IsLineSelected);
                Assert.IsType<TraceArea>(measure.DrawingViewModel.Shapes.Single());

                measure.UndoCommand.Execute(null);
                Assert.Empty(measure.DrawingViewModel.Shapes);
                // Exit raises ExitMeasure and ends measuring.
                measure.ExitCommand.Execute(null);
                Assert.True(exited && !measure.IsMeasuring);
            }
            finally
            {
                // The drawing view model is disposed even when an assertion fails.
                measure.DrawingViewModel.Dispose();
            }
        }
    }
}
