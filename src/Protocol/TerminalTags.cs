/*
 * Holds the tags for terminal messages as static properties that InitializeTags fills once. Each
 * tag is built from a TerminalTagId and a TransferType: Dictionary for message bodies such as
 * AddTerminalData, DeleteRecord, RecordInfo and StoragerInfo, and String, Integer, Bool or
 * DateTime for the fields inside them. It works like RemedicalTags but with its own id enum, so
 * names that appear in both, such as PatientId or CreateTime, are separate tag objects.
 * InitializeTags must run before any terminal message uses these tags, because every property
 * reads null until then.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The message tags of the terminal (records and data an ultrasound terminal uploads). Every
    /// property stays null until InitializeTags has run.
    /// </summary>
    internal class TerminalTags
    {
        /// <summary>
        /// Turns every call to InitializeTags after the first complete one into a no-op. It is set
        /// after the last assignment, so a throw partway through leaves it false and the next call
        /// reassigns everything.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// The setters are private, so only InitializeTags assigns these tags.
        /// </summary>
        public static MessageTag AddTerminalData { get; private set; }
        public static MessageTag TerminalRecordId { get; private set; }
        public static MessageTag DataType { get; private set; }
        public static MessageTag Application { get; private set; }
        public static MessageTag ImageFileToken { get; private set; }
        public static MessageTag AddTerminalDataSuccess { get; private set; }
        public static MessageTag TerminalDataId { get; private set; }
        /// <summary>
        /// DeleteRecord is a Dictionary tag and IsFinished a Bool tag. Both are built next to each
        /// other in InitializeTags.
        /// </summary>
        public static MessageTag DeleteRecord { get; private set; }
        public static MessageTag IsFinished { get; private set; }
        public static MessageTag GetTerminalRecord { get; private set; }
        public static MessageTag GetTerminalRecordSuccess { get; private set; }
        public static MessageTag RecordInfo { get; private set; }
        public static MessageTag PatientId { get; private set; }
        public static MessageTag ExamId { get; private set; }
        public static MessageTag CreateTime { get; private set; }
        /// <summary>
        /// GenderType is an Integer tag and Birthday a DateTime tag. These are the same element
        /// kinds the work order patient message writes for its own GenderType and Birthday.
        /// </summary>
        public static MessageTag GenderType { get; private set; }
        public static MessageTag FirstName { get; private set; }
        public static MessageTag LastName { get; private set; }
        public static MessageTag Birthday { get; private set; }
        public static MessageTag AddRecordSuccess { get; private set; }
        /// <summary>
        /// StoragerInfo is a Dictionary tag, and StorageServerUrl carries a single string.
        /// </summary>
        public static MessageTag StoragerInfo { get; private set; }
        public static MessageTag StorageServerUrl { get; private set; }

        /// <summary>
        /// Builds every tag in declaration order, and only on the first call that runs to the end.
        /// Later calls return without touching the properties, so each tag object stays the same
        /// once created.
        /// </summary>
        internal static void InitializeTags()
        {
            if (!_initialized)
            {
                AddTerminalData = new TerminalTag(TerminalTagId.AddTerminalData, TransferType.Dictionary);
                TerminalRecordId = new TerminalTag(TerminalTagId.TerminalRecordId, TransferType.String);
                DataType = new TerminalTag(TerminalTagId.DataType, TransferType.Integer);
                Application = new TerminalTag(TerminalTagId.Application, TransferType.String);
                ImageFileToken = new TerminalTag(TerminalTagId.ImageFileToken, TransferType.String);
                AddTerminalDataSuccess = new TerminalTag(TerminalTagId.AddTerminalDataSuccess, TransferType.Dictionary);
                TerminalDataId = new TerminalTag(TerminalTagId.TerminalDataId, TransferType.String);
                DeleteRecord = new TerminalTag(TerminalTagId.DeleteRecord, TransferType.Dictionary);
                IsFinished = new TerminalTag(TerminalTagId.IsFinished, TransferType.Bool);
                GetTerminalRecord = new TerminalTag(TerminalTagId.GetTerminalRecord, TransferType.Dictionary);
                GetTerminalRecordSuccess = new TerminalTag(TerminalTagId.GetTerminalRecordSuccess, TransferType.Dictionary);
                RecordInfo = new TerminalTag(TerminalTagId.RecordInfo, TransferType.Dictionary);
                PatientId = new TerminalTag(TerminalTagId.PatientId, TransferType.String);
                ExamId = new TerminalTag(TerminalTagId.ExamId, TransferType.String);
                CreateTime = new TerminalTag(TerminalTagId.CreateTime, TransferType.DateTime);
                GenderType = new TerminalTag(TerminalTagId.GenderType, TransferType.Integer);
                FirstName = new TerminalTag(TerminalTagId.FirstName, TransferType.String);
                LastName = new TerminalTag(TerminalTagId.LastName, TransferType.String);
                Birthday = new TerminalTag(TerminalTagId.Birthday, TransferType.DateTime);
                AddRecordSuccess = new TerminalTag(TerminalTagId.AddRecordSuccess, TransferType.Dictionary);
                StoragerInfo = new TerminalTag(TerminalTagId.StoragerInfo, TransferType.Dictionary);
                StorageServerUrl = new TerminalTag(TerminalTagId.StorageServerUrl, TransferType.String);
                _initialized = true;
            }
        }
    }
}
