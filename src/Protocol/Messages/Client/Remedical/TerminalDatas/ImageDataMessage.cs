/*
 * Describes one image of an exam record on the wire and parses it back. The protected building
 * constructor copies the file and comment sequences into lists and writes the id, data type,
 * application, preview token and creation time as tagged elements. It writes the files and
 * comments as two list elements, and adds the patient as a nested message only when one is given.
 * The reading constructor takes the same tags back and rebuilds the files and comments through
 * their own Convert methods. The public constructor and Convert fix the tag to TerminalData, while
 * the protected pair can be reused under another tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    /// <summary>
    /// One image (terminal data) of an exam record: its files in each quality and its comments,
    /// and the patient when the terminal sent one with the image.
    /// </summary>
    internal class ImageDataMessage : DictionaryMessage
    {
        public string Id { get; }
        public VidType DataType { get; }
        public string Application { get; }
        public string PreviewFileToken { get; }
        public DateTime CreateTime { get; }
        public IReadOnlyList<ImageFileMessage> Files { get; }
        public IReadOnlyList<ImageCommentMessage> Comments { get; }
        public ReportPatientInfoMessage PatientInfo { get; }

        public ImageDataMessage(string id, VidType dataType, string application, string previewFileToken, DateTime createTime,
                                IEnumerable<ImageFileMessage> files, IEnumerable<ImageCommentMessage> comments, ReportPatientInfoMessage patientInfo = null)
            : this(RemedicalTags.TerminalData, id, dataType, application, previewFileToken, createTime, files, comments, patientInfo)
        {
        }

        /// <summary>
        /// Lets ImageData2Message keep this layout under its own tag.
        /// </summary>
        protected ImageDataMessage(MessageTag tag, string id, VidType dataType, string application, string previewFileToken,
                                   DateTime createTime, IEnumerable<ImageFileMessage> files, IEnumerable<ImageCommentMessage> comments,
                                   ReportPatientInfoMessage patientInfo)
            : base(tag)
        {
            Id = id;
            DataType = dataType;
            Application = application;
            PreviewFileToken = previewFileToken;
            CreateTime = createTime;
            // ToList takes a snapshot, so later changes to the caller's sequence do not reach the
            // properties or the wire lists. A null sequence throws here, before any element is
            // added.
            Files = files.ToList();
            Comments = comments.ToList();
            AddMessage(RemedicalTags.TerminalDataId, new StringElement(id));
            // The enum goes out as its integer value and is cast back on reading. An integer with
            // no named VidType member still casts without error.
            AddMessage(RemedicalTags.DataType, new IntegerElement((int)dataType));
            AddMessage(RemedicalTags.Application, new StringElement(application));
            AddMessage(RemedicalTags.PreviewFileToken, new StringElement(previewFileToken));
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
            // Each file is added as a whole message. With no files, an empty list element is still
            // written, so TerminalDataFiles is present even then.
            var fileList = new ListElement();
            foreach (var file in Files)
            {
                fileList.AddMessage(file);
            }
            AddMessage(RemedicalTags.TerminalDataFiles, fileList);
            var commentList = new ListElement();
            foreach (var comment in Comments)
            {
                commentList.AddMessage(comment);
            }
            AddMessage(RemedicalTags.TerminalDataComments, commentList);
            // The patient is optional: with null nothing is added, and on reading PatientInfo
            // stays null because HasTag finds no PatientInfo entry.
            PatientInfo = patientInfo;
            if (patientInfo != null)
            {
                AddMessage(patientInfo);
            }
        }

        protected ImageDataMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.TerminalDataId).Value;
            DataType = (VidType)GetElement<IntegerElement>(RemedicalTags.DataType).Value;
            Application = GetElement<StringElement>(RemedicalTags.Application).Value;
            PreviewFileToken = GetElement<StringElement>(RemedicalTags.PreviewFileToken).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
            // A list entry whose tag is not TerminalDataFile becomes a null item, because
            // ImageFileMessage.Convert returns null for it. For example, one entry tagged
            // TerminalDataFile followed by one with another tag gives a two-item list whose second
            // item is null.
            Files = GetElement<ListElement>(RemedicalTags.TerminalDataFiles).Value.Select(ImageFileMessage.Convert).ToList();
            Comments = GetElement<ListElement>(RemedicalTags.TerminalDataComments).Value.Select(ImageCommentMessage.Convert).ToList();
            if (HasTag(ReportTags.PatientInfo))
            {
                PatientInfo = ReportPatientInfoMessage.Convert(GetMessage(ReportTags.PatientInfo));
            }
        }

        /// <summary>
        /// Returns null unless the tag is TerminalData.
        /// </summary>
        public static ImageDataMessage Convert(Message message)
        {
            return message.Tag != RemedicalTags.TerminalData ? null : new ImageDataMessage(message);
        }
    }
}
