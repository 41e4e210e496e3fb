/*
 * Shows an exam record shared by another user, together with that user's id, name and avatar. The
 * record is parsed once, and its fields are read with null propagation. Unlike the variant for
 * this account's own messages, there is no resend branch: every touch opens the share page for the
 * record.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other
{
    /// <summary>
    /// An exam record another user sent; touching it opens the record's page.
    /// </summary>
    internal class OtherExamRecordMessageViewModel : UserMessageBaseViewModel
    {
        private readonly ShareExamRecordMessageParameter _examRecord;

        public string PatientInfo => _examRecord?.PatientInfo;

        public string OrganizationDescription => _examRecord?.OrganizationDescription;

        public string TerminalDescription => _examRecord?.TerminalDescription;

        public OtherExamRecordMessageViewModel(LocalMessage message, string userId, string userName, byte[] userAvatar)
            : base(message.TableId, message.Id, message.UpdateTime, userId, userName, userAvatar)
        {
            _examRecord = ExamRecordMessageParameter.ParseContent(message.Content);
        }

        /// <summary>
        /// An async void override; the touch command does not wait for the page.
        /// </summary>
        protected override async void OnTouch(object obj)
        {
            await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IShareExamRecordPageViewModel>(new ShareExamRecordPageViewModel(_examRecord));
        }
    }
}
