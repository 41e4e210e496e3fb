/*
 * Exercises the account's own view models against the fixture's server: editing My info, the QR
 * code page, previewing and confirming a new avatar, and how another account sees the resulting
 * profile. xunit builds a new class instance for each test, so the constructor's login and the
 * logoff in Dispose bracket every test. Commands that close their page run through
 * PluginsFixture.WaitClosed, so the test goes on only once the page has closed. Results are then
 * checked against the account manager, the server's files and the hints the fixture records.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// The account's own pages, logged in to the stand-in: my info, my QR code, a new avatar.
    /// </summary>
    [Collection("AppManager")]
    public class AccountTests : IClassFixture<PluginsFixture>, IDisposable
    {
        private readonly PluginsFixture _fixture;
        private readonly IAccountManager _accountManager = AppManager.Instance.GetManager<IAccountManager>();

        public AccountTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            _fixture.LogIn();
        }

        public void Dispose()
        {
            _fixture.LogOff();
        }

        [Fact]
        public void MyInfoShowsTheAccountAndSavesItsChanges()
        {
            var myInfo = new MyInfoPageViewModel();
            Assert.Equal("doctor", myInfo.UserName);
            Assert.Equal("Doc", myInfo.NickName);

            myInfo.NickName = "Dr. Pop";
            // GenderTypes is indexed by the enum's integer value, so this picks the entry at the
            // position of Female.
            myInfo.SelectedGender = myInfo.GenderTypes[(int)GenderType.Female];
            myInfo.SelectedCountry = "China";
            myInfo.SelectedProvince = "Guangdong";
            myInfo.SelectedCity = "Shenzhen";
            myInfo.Hospital = "City Hospital";
            // The test goes on only once OkCommand has closed the page, before the account is read
            // back from the server.
            PluginsFixture.WaitClosed(myInfo, () => myInfo.OkCommand.Execute(null));

            // What the server keeps comes back with the account's details.
            _accountManager.LoadDataAfterShowMainPage();
            var detail = _accountManager.CurrentAccountDetail;
            // The region is kept as country, province and city joined by a vertical bar, and a
            // reopened page splits it back into its three parts.
            Assert.Equal(("Dr. Pop", GenderType.Female, "China|Guangdong|Shenzhen", "City Hospital"),
                (detail.NickName, detail.GenderType, detail.Region, detail.Hospital));
            var reopened = new MyInfoPageViewModel();
            Assert.Equal(("China", "Guangdong", "Shenzhen"), (reopened.SelectedCountry, reopened.SelectedProvince, reopened.SelectedCity));
        }

        /// <summary>
        /// The QR code carries the account's name and its id encrypted, as a PNG image.
        /// </summary>
        [Fact]
        public void MyQrCodeIsMadeWhenTheAccountIsRead()
        {
            // The page exists before the account is read, so it fills in its name and image as the
            // account loads; RemoveRegisteredEvent detaches it in finally whether or not the
            // assertions pass.
            var myQrCode = new MyQrCodePageViewModel();
            try
            {
                _accountManager.LoadDataAfterShowMainPage();
                Assert.Equal("Doc", myQrCode.DisplayName);
                Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, myQrCode.QrCodeImage.Take(4));
            }
            finally
            {
                myQrCode.RemoveRegisteredEvent();
            }
        }

        [Fact]
        public void APreviewedAvatarBecomesTheAccountsAvatar()
        {
            var picture = Path.Combine(_fixture.RootFolder, "avatar.png");
            // A QR image from QrCodeGenerator serves as a valid picture file for the avatar.
            File.WriteAllBytes(picture, QrCodeGenerator.GenerateImage("avatar"));
            var preview = new PreviewAvatarPageViewModel(picture);
            Assert.Equal(File.ReadAllBytes(picture), preview.Avatar);

            PluginsFixture.WaitClosed(preview, () => preview.ConfirmCommand.Execute(null));

            // ModifyAvatarSuccess among the fixture's recorded hints shows that the confirm
            // reached success.
            Assert.Contains("ModifyAvatarSuccess", _fixture.Hints);
            var token = _accountManager.CurrentAccountDetail.AvatarImageToken;
            // The token in the account detail must name a file on the server whose bytes equal the
            // picture.
            Assert.Equal(File.ReadAllBytes(picture), _fixture.Server.Files.Get(token));
            Assert.NotEmpty(_accountManager.CurrentAccountDetail.SmallAvatar);
        }

        /// <summary>
        /// What the account sets of itself, on My info and as its avatar, is what another account
        /// sees on its profile page.
        /// </summary>
        [Fact]
        public void AnotherAccountSeesTheProfileTheAccountSet()
        {
            var myInfo = new MyInfoPageViewModel();
            myInfo.SelectedCountry = "China";
            myInfo.SelectedProvince = "Guangdong";
            myInfo.SelectedCity = "Guangzhou";
            myInfo.Hospital = "County Hospital";
            PluginsFixture.WaitClosed(myInfo, () => myInfo.OkCommand.Execute(null));
            var picture = Path.Combine(_fixture.RootFolder, "doctor.png");
            File.WriteAllBytes(picture, QrCodeGenerator.GenerateImage("doctor"));
            var preview = new PreviewAvatarPageViewModel(picture);
            PluginsFixture.WaitClosed(preview, () => preview.ConfirmCommand.Execute(null));
            // Taken while doctor is still logged in, so its token and small avatar can be compared
            // after switching to nurse.
            var detail = _accountManager.CurrentAccountDetail;
            _fixture.LogOff();
            _fixture.LogIn("nurse", "nurse123");

            // a0000001 is doctor's account id, so nurse opens doctor's profile as another account
            // sees it.
            var profile = new ContactProfilePageViewModel("a0000001", "Doc", null);
            // The profile fills in after construction, so the test waits until the hospital shows
            // the value set above before reading the other fields.
            PluginsFixture.WaitUntil(() => profile.Hospital.Value == "County Hospital");
            Assert.Equal("China|Guangdong|Guangzhou", profile.Region.Value);
            Assert.Equal(detail.AvatarImageToken, profile.ContactAvatarViewModel.AvatarImageToken);
            Assert.Equal(detail.SmallAvatar, profile.ContactAvatarViewModel.SmallAvatar);
            profile.Dispose();
        }
    }
}
