/*
 * Carries an image data message under the TerminalData2 tag, with an optional nested 3D carotid
 * message. When building, the base constructor gets the usual image fields and the 3D message is
 * added as a child only if one is given. When reading, Convert checks the tag and the private
 * constructor parses that child back only if its tag is present, so an image sent without 3D data
 * reads back with a null Carotid3DInfo.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    /// <summary>
    /// An ImageDataMessage that may also carry the 3D carotid data of the image.
    /// </summary>
    internal class ImageData2Message : ImageDataMessage
    {
        /// <summary>
        /// Null for an image without 3D data.
        /// </summary>
        public Carotid3DInfoMessage Carotid3DInfo { get; }

        public ImageData2Message(string id, VidType dataType, string application, string previewFileToken, DateTime createTime,
                                 IEnumerable<ImageFileMessage> files, IEnumerable<ImageCommentMessage> comments, Carotid3DInfoMessage carotid3DInfo,
                                 ReportPatientInfoMessage patientInfo = null)
            : base(RemedicalTags.TerminalData2, id, dataType, application, previewFileToken, createTime, files, comments, patientInfo)
        {
            Carotid3DInfo = carotid3DInfo;
            // Leaving the child out for null keeps the Carotid3DInfo tag absent, which the reading
            // constructor's HasTag check depends on.
            if (carotid3DInfo != null)
            {
                AddMessage(carotid3DInfo);
            }
        }

        private ImageData2Message(Message message)
            : base(message)
        {
            if (HasTag(RemedicalTags.Carotid3DInfo))
            {
                Carotid3DInfo = Carotid3DInfoMessage.Convert(GetMessage(RemedicalTags.Carotid3DInfo));
            }
        }

        /// <summary>
        /// Returns null unless the tag is TerminalData2.
        /// </summary>
        public static new ImageData2Message Convert(Message message)
        {
            return message.Tag != RemedicalTags.TerminalData2 ? null : new ImageData2Message(message);
        }
    }
}
