/*
 * Defines two dictionary messages for terminal records. RecordInfoMessage carries patient and exam
 * details under the RecordInfo tag, with an optional birthday. AddRecordSuccess answers an added
 * record with its id, creation time and a nested storage server message. In both, the constructor
 * that takes values sets properties and writes tagged elements, the one that takes a message reads
 * them back, and Convert returns null unless the tag matches.
 */
using System;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    /// <summary>
    /// A message carrying the patient and exam information of a terminal record
    /// </summary>
    public class RecordInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// Get the patient id
        /// </summary>
        public string PatientId { get;}
        public string FirstName { get;}
        public string LastName { get;}
        public string ExamId { get;}
        public string WorkOrderId { get;}
        /// <summary>
        /// Null when no birthday was given or received; see the HasValue and HasTag checks below.
        /// </summary>
        public DateTime? Birthday { get;}
        public DateTime CreateTime { get;}
        /// <summary>
        /// This property has a setter, but the GenderType element is written only in the
        /// constructor, so assigning Gender later does not call AddMessage again.
        /// </summary>
        public Infrastructures.GenderType Gender { get;set; }
        public RecordInfoMessage(string patientId, string firstName, string lastName,string examId,string workOrderId,DateTime? birthday,DateTime createDateTime,Infrastructures.GenderType genderType)
            : base(TerminalTags.RecordInfo)
        {
            PatientId = patientId;
            ExamId = examId;
            WorkOrderId = workOrderId;
            CreateTime = createDateTime;
            Gender = genderType;
            FirstName = firstName;
            LastName = lastName;
            Birthday = birthday;
            AddMessage(TerminalTags.PatientId, new StringElement(PatientId));
            AddMessage(TerminalTags.ExamId, new StringElement(ExamId));
            AddMessage(TerminalTags.CreateTime, new DateTimeElement(CreateTime));
            // Gender travels as its integer value and is cast back to GenderType when read.
            AddMessage(TerminalTags.GenderType, new IntegerElement((int)genderType));
            AddMessage(TerminalTags.FirstName, new StringElement(FirstName));
            AddMessage(TerminalTags.LastName, new StringElement(LastName));
            // The Birthday element is added only when a value exists, so a message may lack that
            // tag.
            if (birthday.HasValue) AddMessage(TerminalTags.Birthday, new DateTimeElement(birthday.Value));
            // The work order id uses a tag from WorkOrderTags rather than TerminalTags.
            AddMessage(WorkOrderTags.WorkOrderId, new StringElement(WorkOrderId));
        }

        /// <summary>
        /// Transform the normal message to a messge which only takes charges of
        /// the access of it.
        /// </summary>
        /// <param name="message">The message to be convert from</param>
        protected RecordInfoMessage(Message message)
            : base(message)
        {
            PatientId = GetElement<StringElement>(TerminalTags.PatientId).Value;
            ExamId = GetElement<StringElement>(TerminalTags.ExamId).Value;
            CreateTime = GetElement<DateTimeElement>(TerminalTags.CreateTime).Value;
            Gender = (Infrastructures.GenderType)GetElement<IntegerElement>(TerminalTags.GenderType).Value;
            FirstName = GetElement<StringElement>(TerminalTags.FirstName).Value;
            LastName = GetElement<StringElement>(TerminalTags.LastName).Value;
            // Checks for the tag first because the sender omits it for a null birthday; when the
            // tag is absent, Birthday stays null.
            if (HasTag(TerminalTags.Birthday))
                Birthday = GetElement<DateTimeElement>(TerminalTags.Birthday).Value;
            WorkOrderId = GetElement<StringElement>(WorkOrderTags.WorkOrderId).Value;
        }

        /// <summary>
        /// Convert a normal Message to RecordInfoMessage
        /// </summary>
        /// <param name="message">The Message to be convert from</param>
        /// <returns>The converted RecordInfoMessage</returns>
        public static new RecordInfoMessage Convert(Message message)
        {
            return message.Tag == TerminalTags.RecordInfo
                       ? new RecordInfoMessage(message)
                       : null;
        }
    }


    /// <summary>
    /// 添加记录成功
    /// </summary>
    class AddRecordSuccess : DictionaryMessage
    {
        /// <summary>
        /// 数据Id
        /// </summary>
        public string TerminalRecordId { get; }
        public DateTime CreateTime { get; }
        /// <summary>
        /// Only the constructors assign StorageServer.
        /// </summary>
        public StoragerInfoMessage StorageServer { get; private set; }

        public AddRecordSuccess(string terminalRecordId,DateTime createTime, StoragerInfoMessage storageServer) : base(TerminalTags.AddRecordSuccess)
        {
            TerminalRecordId = terminalRecordId;
            CreateTime = createTime;
            StorageServer = storageServer;
            AddMessage(TerminalTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(TerminalTags.CreateTime, new DateTimeElement(createTime));
            // Adds the storage server as a nested message rather than as a single element; the
            // reading constructor looks it up under TerminalTags.StoragerInfo.
            AddMessage(StorageServer);
        }

        /// <summary>
        /// Unlike RecordInfoMessage's reading constructor, this one is public, so a Message can be
        /// wrapped without the tag check in Convert.
        /// </summary>
        public AddRecordSuccess(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(TerminalTags.TerminalRecordId).Value;
            CreateTime = GetElement<DateTimeElement>(TerminalTags.CreateTime).Value;
            StorageServer = StoragerInfoMessage.Convert(GetMessage(TerminalTags.StoragerInfo));
        }

        /// <summary>
        /// Returns null unless the tag is AddRecordSuccess.
        /// </summary>
        public new static AddRecordSuccess Convert(Message message)
        {
            return message.Tag == TerminalTags.AddRecordSuccess ? new AddRecordSuccess(message) : null;
        }
    }


}
