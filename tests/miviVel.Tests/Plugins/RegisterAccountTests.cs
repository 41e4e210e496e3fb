/*
 * Registration and password recovery tests. The constructor switches the display language to
 * Chinese, and Dispose restores the language that the field initializer captured. Verify codes are
 * read from the server's SentVerifyCodes, keyed by phone number or e-mail address, once sending
 * has been confirmed. Each successful flow ends with the static LogIn helper, which returns the
 * login status and always logs off again.
 */
using System;
using System.Linq;
using System.Threading;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RecoverPassword;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RegisterAccount;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Plugins
{
    /// <summary>
    /// Registering an account and recovering a password as the Chinese pages offer them (by phone
    /// first, then by e-mail), with the verify code the stand-in sent.
    /// </summary>
    [Collection("AppManager")]
    public class RegisterAccountTests : IClassFixture<PluginsFixture>, IDisposable
    {
        private readonly PluginsFixture _fixture;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the language before
        /// it is switched.
        /// </summary>
        private readonly string _language = TranslateHelper.CurrentLanguage;

        public RegisterAccountTests(PluginsFixture fixture)
        {
            _fixture = fixture;
            TranslateHelper.CurrentLanguage = "Chinese";
        }

        public void Dispose()
        {
            TranslateHelper.CurrentLanguage = _language;
        }

        [Fact]
        public void RegisterByPhoneThenLogIn()
        {
            var page = new RegisterAccountPageViewModel();
            // With Chinese selected, the first register view model is the phone one, so this cast
            // holds.
            var phone = (PhoneRegisterViewModel)page.SelectedRegisterViewModel;
            phone.PhoneNumber = "13900000009";
            phone.SendVerifyCommand.Execute(null);
            // The code is read only after the status confirms sending, because before that it may
            // be absent from SentVerifyCodes.
            PluginsFixture.WaitUntil(() => phone.RegistStatus == "SendVerifyCodeSuccess");

            phone.VerifyCode = _fixture.Server.Accounts.SentVerifyCodes["13900000009"];
            phone.AccountName = "newdoctor";
            phone.Password = "secret12";
            phone.ConfirmPassword = "secret12";
            // The page closes only when registration succeeds, after which the new account must be
            // able to log in.
            PluginsFixture.WaitClosed(page, () => page.SubmitCommand.Execute(null));

            Assert.Equal(LoginStatus.Success, LogIn("newdoctor", "secret12"));
        }

        /// <summary>
        /// What is wrong is told before anything is sent (an empty or bad number, an empty code)
        /// or by the server (a code it did not send, a number it knows).
        /// </summary>
        [Theory]
        [InlineData("", null, "PhoneNumberIsEmpty")]
        [InlineData("12345", null, "PhoneNumberIsInvalid")]
        [InlineData("13800000001", null, "DuplicatePhoneNumber")]
        [InlineData("13900000008", "", "VerifyCodeIsInvalid")]
        [InlineData("13900000008", "000000x", "CheckVerifyCodeFailed")]
        public void ARegistrationThatCanNotBeDoneTellsWhy(string phoneNumber, string verifyCode, string status)
        {
            var phone = (PhoneRegisterViewModel)new RegisterAccountPageViewModel().SelectedRegisterViewModel;
            phone.PhoneNumber = phoneNumber;
            // Rows without a code stop at the sending stage; the others fill in the whole form and
            // submit, so the server checks the code.
            if (verifyCode == null)
            {
                phone.SendVerifyCommand.Execute(null);
            }
            else
            {
                phone.VerifyCode = verifyCode;
                phone.AccountName = "someone";
                phone.Password = "secret12";
                phone.ConfirmPassword = "secret12";
                phone.SubmitCommand.Execute(null);
            }
            // Each row waits for its own status; for example, "12345" gives "PhoneNumberIsInvalid"
            // before anything is sent.
            PluginsFixture.WaitUntil(() => phone.RegistStatus == status);
        }

        [Theory]
        [InlineData(0, "13800000002")]
        [InlineData(1, "nurse@example.com")]
        public void RecoverThePasswordThenLogIn(int category, string registInfo)
        {
            // Without the test framework's synchronization context, which would wait for the 60 s
            // resend countdown that sending the code starts.
            SynchronizationContext.SetSynchronizationContext(null);
            // The category indexes the tab items: 0 is phone recovery and 1 is e-mail recovery.
            var page = new RecoverPasswordPageViewModel { SelectedRegistCategory = category };
            var recover = page.RecoverPasswordTabItems.ElementAt(category);
            // Each row sets a different password, for example "new1pass" for category 1.
            var password = $"new{category}pass";
            if (recover is PhoneRecoverViewModel phone)
            {
                phone.PhoneNumber = registInfo;
            }
            else
            {
                ((EmailRecoverViewModel)recover).EmailAddress = registInfo;
            }
            recover.SendVerifyCommand.Execute(null);
            // Sending is asynchronous, so the test waits until the server has recorded a code for
            // this phone or address.
            PluginsFixture.WaitUntil(() => _fixture.Server.Accounts.SentVerifyCodes.ContainsKey(registInfo));
            recover.VerifyCode = _fixture.Server.Accounts.SentVerifyCodes[registInfo];
            recover.Password = password;
            recover.ConfirmPassword = password;
            PluginsFixture.WaitClosed(page, () => page.SubmitCommand.Execute(null));

            // Both rows recover the same account, so logging in as "nurse" with the new password
            // must succeed.
            Assert.Equal(LoginStatus.Success, LogIn("nurse", password));
        }

        [Fact]
        public void AWrongCodeRecoversNothing()
        {
            var page = new RecoverPasswordPageViewModel { SelectedRegistCategory = 1 };
            var email = (EmailRecoverViewModel)page.RecoverPasswordTabItems.ElementAt(1);
            email.EmailAddress = "doctor@example.com";
            // The server never sent this code, so the submit must fail with "VerifyCodeIsInvalid".
            email.VerifyCode = "0000000";
            email.Password = "other123";
            email.ConfirmPassword = "other123";
            page.SubmitCommand.Execute(null);

            PluginsFixture.WaitUntil(() => email.RecoverStatus == "VerifyCodeIsInvalid");
            // The old password must still work, which shows that nothing was changed.
            Assert.Equal(LoginStatus.Success, LogIn("doctor", "doctor123"));
        }

        private static LoginStatus LogIn(string accountName, string password)
        {
            var loginManager = AppManager.Instance.GetManager<ILoginManager>();
            try
            {
                loginManager.AccountLogin(0, accountName, password, LoginSource.PersonalComputer, false, false);
                return loginManager.LoginArgs.LoginStatus;
            }
            finally
            {
                // Logging off in finally keeps the session from leaking into the next test, even
                // when the login throws.
                loginManager.LogOffAsync(false, false, false).Wait();
            }
        }
    }
}
