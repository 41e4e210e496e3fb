/*
 * Checks that the logged-in doctor's exam records come back newest first in pages. The first page
 * comes from the latest-records call, and the next is requested from an offset equal to the count
 * already held. The test also checks that the newest record is still in local data after logoff.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Managers
{
    [Collection("AppManager")]
    public class ExamRecordManagerTests : IClassFixture<ManagersFixture>
    {
        public ExamRecordManagerTests(ManagersFixture fixture)
        {
        }

        /// <summary>
        /// The stand-in holds 25 records to do and 3 finished ones for the doctor, and others for
        /// the nurse. A page is 20 records; the next page starts after the records held.
        /// </summary>
        [Theory]
        [InlineData(RecordFilterType.ToDo, 25, 1)]
        [InlineData(RecordFilterType.Finished, 28, 26)]
        public async Task ExamRecordsOfTheAccountComeBackPaged(RecordFilterType state, int newest, int oldest)
        {
            var loginManager = AppManager.Instance.GetManager<ILoginManager>();
            var examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            loginManager.AccountLogin(0, "doctor", "doctor123", LoginSource.PersonalComputer, true, false);
            try
            {
                AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
                // Clearing the cache makes the first page hold only what this fetch returns, not
                // records left from an earlier test.
                examRecordManager.ClearCache();
                examRecordManager.ExamRecordFilter.StartTime = new DateTime(2025, 1, 1);
                examRecordManager.ExamRecordFilter.ExamRecordState = state;

                await examRecordManager.GetLatestExamRecordsAsync(true);
                Assert.Equal(Math.Min(20, newest - oldest + 1), examRecordManager.ExamRecords.Count());
                await examRecordManager.GetMoreExamReocordsAsync(examRecordManager.ExamRecords.Count());
            }
            finally
            {
                loginManager.LogOffAsync(false, false, false).Wait();
            }

            var expected = Enumerable.Range(oldest, newest - oldest + 1).Reverse().Select(i => $"r{i:000}");
            Assert.Equal(expected, examRecordManager.ExamRecords.Select(r => r.Id));
            // Read after logoff, the newest record (r025 or r028) must still be found with its
            // patient id P025 or P028.
            var kept = AppManager.Instance.GetManager<ILocalDataManager>().Get<ExamRecord>($"r{newest:000}");
            Assert.Equal($"P{newest:000}", kept.PatientId);
        }
    }
}
