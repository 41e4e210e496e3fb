/*
 * Carries a full report as a tagged dictionary message: identifiers, exam details, text,
 * physicians, dates, patient info, an image list and an optional signature. The public constructor
 * sets the properties and writes the simple values as string, integer or date elements. It nests
 * the patient info and signature as messages and packs the images into a list element. The
 * protected constructor reverses this from a received message, converting each list item and the
 * nested parts with their own Convert methods, and Convert uses it only for messages tagged
 * ReportInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    internal class ReportInfoMessage : DictionaryMessage
    {
        public string Id { get; }

        public DateTime CreateTime { get; }

        public string TerminalName { get; }

        public string ExamId { get; }

        public string AccessionNumber { get; }

        public string TemplateName { get; }

        public string Title { get; }

        public int Age { get; }

        public string Descriptions { get; }

        public string Summaries { get; }

        public string OperatorPhysician { get; }

        public string PerformingPhysician { get; }

        public string ReferringPhysician { get; }

        public DateTime ExamDate { get; }

        public DateTime UpdateTime { get; }

        public IReadOnlyList<ReportImageInfoMessage> Images { get; }

        public ReportPatientInfoMessage PatientInfo { get; }

        public ReportImageInfoMessage DigitalSignature { get; }

        public string CreateUserId { get; }

        /// <summary>
        /// digitalSignature defaults to null, so callers without a signature can omit it; every
        /// other parameter must be passed.
        /// </summary>
        public ReportInfoMessage(
            string id,
            DateTime createTime,
            string terminalName,
            string examId,
            string accessionNumber,
            string templateName,
            string title,
            int age,
            DateTime examDate,
            DateTime updateTime,
            string descriptions,
            string summary,
            string operater,
            string performer,
            string referrer,
            ReportPatientInfoMessage patientInfo,
            IEnumerable<ReportImageInfoMessage> images,
            string createUserId,
            ReportImageInfoMessage digitalSignature = null) : base(ReportTags.ReportInfo)
        {
            Id = id;
            AddMessage(ReportTags.ReportId, new StringElement(id));
            CreateTime = createTime;
            TerminalName = terminalName;
            ExamId = examId;
            AccessionNumber = accessionNumber;
            TemplateName = templateName;
            Title = title;
            Age = age;
            Descriptions = descriptions;
            // The summary argument is kept in the Summaries property but written under the Summary
            // tag, which is the key the reading constructor looks up.
            Summaries = summary;
            // The parameters operater, performer and referrer map to the operator, performing and
            // referring physician properties and tags.
            OperatorPhysician = operater;
            PerformingPhysician = performer;
            ReferringPhysician = referrer;
            ExamDate = examDate;
            UpdateTime = updateTime;
            PatientInfo = patientInfo;
            DigitalSignature = digitalSignature;
            CreateUserId = createUserId;

            AddMessage(ReportTags.CreateTime, new DateTimeElement(createTime));
            AddMessage(ReportTags.TerminalName, new StringElement(terminalName));
            AddMessage(ReportTags.ExamId, new StringElement(examId));
            AddMessage(ReportTags.AccessionNumber, new StringElement(accessionNumber));
            AddMessage(ReportTags.TemplateName, new StringElement(templateName));
            AddMessage(ReportTags.Title, new StringElement(title));
            AddMessage(ReportTags.Age, new IntegerElement(age));
            AddMessage(ReportTags.ExamDate, new DateTimeElement(examDate));
            AddMessage(ReportTags.UpdateTime, new DateTimeElement(updateTime));
            AddMessage(ReportTags.Descriptions, new StringElement(descriptions));
            AddMessage(ReportTags.Summary, new StringElement(summary));
            AddMessage(ReportTags.OperatorPhysician, new StringElement(operater));
            AddMessage(ReportTags.PerformingPhysician, new StringElement(performer));
            AddMessage(ReportTags.ReferringPhysician, new StringElement(referrer));
            // Patient info is added as a nested message rather than an element. The reading
            // constructor looks for it under ReportTags.PatientInfo and leaves PatientInfo null
            // when that tag is absent.
            AddMessage(PatientInfo);
            AddMessage(ReportTags.CreateUserId, new StringElement(createUserId));
            // Images are copied one by one into a ListElement stored under the Images tag. An
            // empty sequence still writes the tag with an empty list, and a null images argument
            // throws when the foreach enumerates it.
            var list = new ListElement();
            foreach (var image in images)
            {
                list.AddMessage(image);
            }
            AddMessage(ReportTags.Images, list);
            // The signature is written only when one was given, so a report without it has no
            // signature entry and the reading constructor leaves DigitalSignature null.
            if (DigitalSignature != null)
            {
                AddMessage(DigitalSignature);
            }
        }

        /// <summary>
        /// Protected, so a derived type can call it. Tags the public constructor always writes are
        /// read without a presence check, while patient info and signature are guarded by HasTag.
        /// </summary>
        protected ReportInfoMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(ReportTags.ReportId).Value;
            CreateTime = GetElement<DateTimeElement>(ReportTags.CreateTime).Value;
            TerminalName = GetElement<StringElement>(ReportTags.TerminalName).Value;
            ExamId = GetElement<StringElement>(ReportTags.ExamId).Value;
            AccessionNumber = GetElement<StringElement>(ReportTags.AccessionNumber).Value;
            TemplateName = GetElement<StringElement>(ReportTags.TemplateName).Value;
            Title = GetElement<StringElement>(ReportTags.Title).Value;
            Age = GetElement<IntegerElement>(ReportTags.Age).Value;
            Descriptions = GetElement<StringElement>(ReportTags.Descriptions).Value;
            Summaries = GetElement<StringElement>(ReportTags.Summary).Value;
            OperatorPhysician = GetElement<StringElement>(ReportTags.OperatorPhysician).Value;
            PerformingPhysician = GetElement<StringElement>(ReportTags.PerformingPhysician).Value;
            ReferringPhysician = GetElement<StringElement>(ReportTags.ReferringPhysician).Value;
            ExamDate = GetElement<DateTimeElement>(ReportTags.ExamDate).Value;
            UpdateTime = GetElement<DateTimeElement>(ReportTags.UpdateTime).Value;
            CreateUserId = GetElement<StringElement>(ReportTags.CreateUserId).Value;
            // Each item in the Images list is passed through ReportImageInfoMessage.Convert, and
            // the results are copied into a new list exposed through IReadOnlyList.
            Images = new List<ReportImageInfoMessage>(GetElement<ListElement>(ReportTags.Images).Value.Select(ReportImageInfoMessage.Convert).ToList());
            if (HasTag(ReportTags.PatientInfo))
            {
                PatientInfo = ReportPatientInfoMessage.Convert(GetMessage(ReportTags.PatientInfo));
            }
            if (HasTag(ReportTags.DigitalSignature))
            {
                // The stored signature element is rewrapped in a new Message tagged
                // ReportImageInfo, so the converter receives that tag rather than
                // DigitalSignature.
                DigitalSignature = ReportImageInfoMessage.Convert(new Message(ReportTags.ReportImageInfo, GetMessage(ReportTags.DigitalSignature).Element));
            }
        }

        /// <summary>
        /// Returns null for any message not tagged ReportInfo.
        /// </summary>
        public static ReportInfoMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.ReportInfo)
            {
                return new ReportInfoMessage(message);
            }
            return null;
        }
    }
}
