/*
 * Describes one record of teaching terminal data along with its image files. The public
 * constructor stores the id, data type, description, creation time, preview token and submitted
 * flag, and writes each one as an element. It also registers an empty list element, which
 * AddImageFile later fills with TeachingImageFileMessage entries. The private constructor is
 * reached through Convert on the TeachingDataMessage tag; it reads those keys and keeps the
 * received list element itself. Files decodes whatever that element currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 教学客户端终端数据
    /// </summary>
    public class TeachingTerminalDataInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// 图片文件列表
        /// </summary>
        private ListElement _imageFilesElement;

        /// <summary>
        /// 终端数据Id
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 教学数据类型
        /// </summary>
        public VidType DataType { get; }
        /// <summary>
        /// 终端数据简介
        /// </summary>
        public string Application { get; }
        /// <summary>
        /// 预览图文件名令牌
        /// </summary>
        public string PreviewFileToken { get; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 图片文件列表
        /// </summary>
        public IReadOnlyList<TeachingImageFileMessage> Files
        {
            // Each read converts every entry again and returns a new list, so repeated reads do
            // not share one list. Any entry whose tag is not TeachingImageFileMessage appears as
            // null.
            get { return _imageFilesElement.Value.Select(TeachingImageFileMessage.Convert).ToList(); }
        }

        /// <summary>
        /// 是否已提交
        /// </summary>
        public bool HasSubmited { get; }

        #region 构造方法
        /// <summary>
        /// 教学客户端终端数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dataType"></param>
        /// <param name="application"></param>
        /// <param name="previewFileToken"></param>
        /// <param name="createTime"></param>
        /// <param name="hasSubmited"></param>
        public TeachingTerminalDataInfoMessage(string id, VidType dataType, string application, string previewFileToken,
            DateTime createTime, bool hasSubmited)
            : base(TeachingTags.TeachingDataMessage)
        {
            // Each value is set on its property and then written under its key. Application goes
            // under TerminalDataDesc and PreviewFileToken under PreviewImageFileToken, and the
            // message constructor reads those same keys.
            Id = id;
            AddMessage(TeachingTags.TerminalDataId, new StringElement(id));
            DataType = dataType;
            AddMessage(TeachingTags.DataType, new IntegerElement((int)dataType));
            Application = application;
            AddMessage(TeachingTags.TerminalDataDesc, new StringElement(application));
            CreateTime = createTime;
            AddMessage(TeachingTags.CreateTime, new DateTimeElement(createTime));
            PreviewFileToken = previewFileToken;
            AddMessage(TeachingTags.PreviewImageFileToken, new StringElement(previewFileToken));
            HasSubmited = hasSubmited;
            AddMessage(TeachingTags.HasSubmited, new BoolElement(hasSubmited));
            // The list element is registered while still empty. AddImageFile appends to this same
            // object, so files added later also appear in Files.
            _imageFilesElement = new ListElement();
            AddMessage(TeachingTags.TerminalDataFiles, _imageFilesElement);
        }

        /// <summary>
        /// 添加图片文件
        /// </summary>
        /// <param name="imageFile"></param>
        public void AddImageFile(TeachingImageFileMessage imageFile)
        {
            // The file is appended to the element held in _imageFilesElement. For an instance
            // rebuilt from a received message, that is the list element taken from that message.
            _imageFilesElement.AddMessage(imageFile);
        }
        #endregion 

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private TeachingTerminalDataInfoMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.TerminalDataId).Value;
            // An integer with no matching VidType member is cast through unchanged rather than
            // rejected.
            DataType = (VidType)GetElement<IntegerElement>(TeachingTags.DataType).Value;
            Application = GetElement<StringElement>(TeachingTags.TerminalDataDesc).Value;
            CreateTime = GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
            PreviewFileToken = GetElement<StringElement>(TeachingTags.PreviewImageFileToken).Value;
            // The element object itself is kept rather than a decoded copy, so Files and
            // AddImageFile both work on the received list.
            _imageFilesElement = GetElement<ListElement>(TeachingTags.TerminalDataFiles);
            HasSubmited = GetElement<BoolElement>(TeachingTags.HasSubmited).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static TeachingTerminalDataInfoMessage Convert(Message message)
        {
            if (message.Tag == TeachingTags.TeachingDataMessage)
            {
                return new TeachingTerminalDataInfoMessage(message);
            }
            return null;
        }
        #endregion 
    }
}
