/*
 * Shows an exam record this account shared, parsed once from the message content. The three
 * display properties read through the record with null propagation, so a null record yields null
 * strings instead of throwing. A touch passes to the base touch handling for failed or
 * not-permitted messages, and otherwise opens the share page for the record. GetMessageParameter
 * rebuilds the content from the same fields.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My
{
    /// <summary>
    /// An exam record this account sent; touching opens the record's page, or resends it when
    /// sending failed.
    /// </summary>
    internal class MyExamRecordMessageViewModel : MyMessageBaseViewModel
    {
        private readonly ShareExamRecordMessageParameter _examRecord;

        public string PatientInfo => _examRecord?.PatientInfo;

        public string OrganizationDescription => _examRecord?.OrganizationDescription;

        public string TerminalDescription => _examRecord?.TerminalDescription;

        public MyExamRecordMessageViewModel(LocalMessage message)
            : base(message.TableId, message.Id, message.UpdateTime, message.SenderId, message.Status, message.TransferId)
        {
            _examRecord = ExamRecordMessageParameter.ParseContent(message.Content);
        }

        /// <summary>
        /// An async void override; the touch command does not wait for the page to be shown.
        /// </summary>
        protected override async void OnTouch(object obj)
        {
            if (Status == MessageStatus.SendFail || Status == MessageStatus.NoPermissionSpeaking)
            {
                base.OnTouch(obj);
                return;
            }
            await AppManager.Instance.GetManager<IUIManager>().ShowPageAsync<IShareExamRecordPageViewModel>(new ShareExamRecordPageViewModel(_examRecord));
        }

        protected override IMessageContentParameter GetMessageParameter(string messageId, string chatTableId)
        {
            // ExamRecordId is null-propagated like the other fields, so a null record gives a
            // parameter with all values null.
            return new ExamRecordMessageParameter(messageId, chatTableId, _examRecord?.ExamRecordId, PatientInfo, OrganizationDescription, TerminalDescription);
        }
    }
}
